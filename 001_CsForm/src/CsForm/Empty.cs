/*
 * Holds static readonly default values of several drawing, time and formatting types. Only Font
 * gets a value: a 20-point generic serif font, built with FontStyle's default, Regular.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CsBase;
namespace CsForm
{
    /// <summary>
    /// 泛型方法不能直接定义ref const
    /// </summary>
    public static class Empty
    {
        public static readonly Font Font = new Font(FontFamily.GenericSerif, 20, FontStyle);
        public static readonly TimeSpan TimeSpan;
        public static readonly Color Color;
        public static readonly WeakObject WeakObject;
        public static readonly IFormatProvider IFormatProvider;
        public static readonly FontStyle FontStyle;
        public static readonly GraphicsUnit GraphicsUnit;
        public static readonly Point Point;

    }
}
