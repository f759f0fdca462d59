using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// Reads a table's CSV text into rows of T. The first line names the columns; every later
/// non-empty line is one row. Cells are separated by commas; a cell may be quoted ("...") to hold
/// commas, line breaks or doubled quotes (""). A column fills the public property or field of T
/// with the same name; columns T does not have are skipped, and an empty cell leaves the member at
/// its default (0, false, null). Cells are converted to the member's type: int, long, float,
/// double, byte, short, bool (1/0 or true/false), string, an enum (its number or its name), or an
/// array of one of these with the items separated by '|', as the tables write lists (e.g. 1|2|3).
/// </summary>
public static class TableCsv
{
    public const char ArraySeparator = '|';

    public static List<T> Parse<T>(string text) where T : class, new()
    {
        List<T> rows = new List<T>();
        List<List<string>> lines = SplitLines(text);
        if (lines.Count == 0)
        {
            return rows;
        }

        List<string> header = lines[0];
        Action<object, string>[] setters = new Action<object, string>[header.Count];
        for (int c = 0; c < header.Count; c++)
        {
            setters[c] = Setter(typeof(T), header[c].Trim());
        }

        for (int l = 1; l < lines.Count; l++)
        {
            List<string> cells = lines[l];
            T row = new T();
            for (int c = 0; c < cells.Count && c < setters.Length; c++)
            {
                if (setters[c] != null && cells[c].Length > 0)
                {
                    setters[c](row, cells[c]);
                }
            }
            rows.Add(row);
        }
        return rows;
    }

    /// <summary>
    /// The cells of each non-empty line, quotes resolved.
    /// </summary>
    static List<List<string>> SplitLines(string text)
    {
        List<List<string>> lines = new List<List<string>>();
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool lineHasText = false;
        int i = (text.Length > 0 && text[0] == '\uFEFF') ? 1 : 0;
        for (; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    cell.Append(ch);
                }
            }
            else if (ch == '"')
            {
                quoted = true;
                lineHasText = true;
            }
            else if (ch == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
                lineHasText = true;
            }
            else if (ch == '\n' || ch == '\r')
            {
                if (lineHasText || cell.Length > 0)
                {
                    cells.Add(cell.ToString());
                    lines.Add(cells);
                }
                cells = new List<string>();
                cell.Length = 0;
                lineHasText = false;
            }
            else
            {
                cell.Append(ch);
                lineHasText = true;
            }
        }
        if (lineHasText || cell.Length > 0)
        {
            cells.Add(cell.ToString());
            lines.Add(cells);
        }
        return lines;
    }

    static Action<object, string> Setter(Type type, string column)
    {
        PropertyInfo property = type.GetProperty(column, BindingFlags.Public | BindingFlags.Instance);
        if (property != null && property.CanWrite)
        {
            Type memberType = property.PropertyType;
            return delegate (object row, string cell) { property.SetValue(row, Convert(cell, memberType, column), null); };
        }
        FieldInfo field = type.GetField(column, BindingFlags.Public | BindingFlags.Instance);
        if (field != null)
        {
            Type memberType = field.FieldType;
            return delegate (object row, string cell) { field.SetValue(row, Convert(cell, memberType, column)); };
        }
        return null;
    }

    static object Convert(string cell, Type type, string column)
    {
        if (type.IsArray)
        {
            Type itemType = type.GetElementType();
            string[] items = cell.Split(ArraySeparator);
            Array array = Array.CreateInstance(itemType, items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(items[i].Length == 0 ? Default(itemType) : ConvertOne(items[i], itemType, column), i);
            }
            return array;
        }
        return ConvertOne(cell, type, column);
    }

    static object ConvertOne(string cell, Type type, string column)
    {
        if (type == typeof(string))
        {
            return cell;
        }
        string value = cell.Trim();
        try
        {
            if (type.IsEnum)
            {
                long number;
                if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    return Enum.ToObject(type, number);
                }
                return Enum.Parse(type, value, true);
            }
            if (type == typeof(bool))
            {
                return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            throw new FormatException("column " + column + ": cannot read \"" + cell + "\" as " + type.Name, e);
        }
    }

    static object Default(Type type)
    {
        return type.IsValueType ? Activator.CreateInstance(type) : null;
    }
}
