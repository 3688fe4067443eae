using System.Windows.Forms;

namespace CsForm;

public partial class TernaryDialog : Form
{
    /// <summary>
    /// 提醒继续的文本
    /// </summary>
    public string TextContinue = "退出";

    public TernaryDialog()
    {
        InitializeComponent();
        // Lines are built once here, so later changes to Text, TextContinue or button texts do not
        // update the message.
        TBoxAlert.Lines = [OkMsg, IgnoreMsg, CancelMsg];
    }

    /// <summary>
    /// 确定信息
    /// </summary>
    public string OkMsg => $"{BtnOK.Text}:执行{Text}后{TextContinue}";

    /// <summary>
    /// 忽略信息
    /// </summary>
    public string IgnoreMsg => $"{BtnIgnore.Text}:忽略{Text}后{TextContinue}";

    /// <summary>
    /// 取消信息
    /// </summary>
    public string CancelMsg => $"取消:取消后返回";

    /// <summary>
    /// 示例：是否要保存
    /// </summary>
    public static DialogResult Confirm() => new TernaryDialog().ShowDialog();
}
