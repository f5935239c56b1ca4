/*
 * Writes an object graph as indented text through reflection, two spaces per level. Leaves are
 * printed as values, and collections print their items one level deeper. Other objects print a
 * "name:" line for each public instance field and parameterless property, followed by its value.
 * The public overload starts at level 0, and depth limits how far non-leaf values are opened.
 */
using System.Collections;
using System.IO;
using System.Reflection;

namespace DorneVan
{
    /// <summary>
    /// Writes an object's public fields and properties, and those of the objects it holds, as
    /// indented "name: value" lines for the log.
    /// </summary>
    public static class ClassObjectDumper
    {
        public static void WriteContent(object element, int depth, TextWriter writer)
        {
            WriteContent(element, depth, writer, 0);
        }

        private static void WriteContent(object element, int depth, TextWriter writer, int level)
        {
            string indent = new string(' ', level * 2);
            // Strings are tested before IEnumerable so they print whole rather than char by char.
            // Leaves still print at or past the depth limit; only objects and collections at level
            // >= depth are skipped.
            if (element == null || element is string || element.GetType().IsPrimitive || element.GetType().IsEnum)
            {
                writer.WriteLine(indent + (element ?? "null"));
                return;
            }
            if (level >= depth)
                return;
            if (element is IEnumerable)
            {
                foreach (object item in (IEnumerable)element)
                    WriteContent(item, depth, writer, level + 1);
                return;
            }
            foreach (MemberInfo m in element.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                object value;
                if (m is FieldInfo)
                    value = ((FieldInfo)m).GetValue(element);
                else if (m is PropertyInfo && ((PropertyInfo)m).GetIndexParameters().Length == 0)
                    value = ((PropertyInfo)m).GetValue(element, null);
                else
                    continue;
                writer.WriteLine(indent + m.Name + ":");
                WriteContent(value, depth, writer, level + 1);
            }
        }
    }
}
