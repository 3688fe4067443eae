/*
 * Extension methods that write a Padding as a JSON object with All, Top, Bottom, Left and Right
 * fields, and read one back. Read ignores its receiver and builds a fresh Padding from the fields
 * it finds, stopping at the object's end.
 */
using System.Text.Json;
using System.Windows.Forms;
namespace CsForm
{
    internal static class JsonRW
    {
        public static void Write(this Padding padding, Utf8JsonWriter writer, string? propertyName = null)
        {
            ConverterRW.SetProperty(writer, propertyName);
            writer.WriteStartObject();
            // All is written first. When the sides differ, All holds -1. The reader applies fields
            // in the order they arrive, so the four sides that follow overwrite what All set. For
            // example, {All:-1,Top:1,Bottom:2,Left:3,Right:4} reads back as Left 3, Top 1, Right
            // 4, Bottom 2.
            writer.WriteNumber(nameof(padding.All), padding.All);
            writer.WriteNumber(nameof(padding.Top), padding.Top);
            writer.WriteNumber(nameof(padding.Bottom), padding.Bottom);
            writer.WriteNumber(nameof(padding.Left), padding.Left);
            writer.WriteNumber(nameof(padding.Right), padding.Right);
            writer.WriteEndObject();
        }

        public static Padding Read(this Padding _padding, ref Utf8JsonReader reader)
        {
            // The _padding receiver is unused. The result starts as an all-zero Padding, so any
            // side missing from the JSON stays 0.
            Padding padding = new Padding();

            // Each pass should land on a property name. The reader stops once it reaches the
            // object's EndObject token.
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    break;
                }

                // Each matching name moves the reader to its value token, reads it as an Int32,
                // then continues with the next name.
                if (reader.GetString() == nameof(padding.All))
                {
                    reader.Read();
                    padding.All = reader.GetInt32();
                    continue;
                }

                if (reader.GetString() == nameof(padding.Top))
                {
                    reader.Read();
                    padding.Top = reader.GetInt32();
                    continue;
                }

                if (reader.GetString() == nameof(padding.Bottom))
                {
                    reader.Read();
                    padding.Bottom = reader.GetInt32();
                    continue;
                }

                if (reader.GetString() == nameof(padding.Left))
                {
                    reader.Read();
                    padding.Left = reader.GetInt32();
                    continue;
                }

                if (reader.GetString() == nameof(padding.Right))
                {
                    reader.Read();
                    padding.Right = reader.GetInt32();
                    continue;
                }
            }

            // On return, the reader is left on the object's EndObject token.
            return padding;
        }
    }
}
