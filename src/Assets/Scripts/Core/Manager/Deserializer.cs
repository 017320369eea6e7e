using System;
using System.Reflection;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Fills the config tables from the downloaded settings.
    /// </summary>
    public static class Deserializer
    {
        /// <summary>
        /// Each table gets the rows of its SerializableSet field; a table the settings lack is emptied.
        /// </summary>
        public static void Deserialize(SerializableSet settings)
        {
            foreach (FieldInfo field in typeof(SerializableSet).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                Type rowType = field.FieldType.GetElementType();
                object rows = field.GetValue(settings) ?? Array.CreateInstance(rowType, 0);
                rowType.GetMethod("Fill", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).Invoke(null, new[] { rows });
            }
        }
    }
}
