/*
 * Base of every data-table row (the beans in LocalModels.Bean). LocalModel asks its GetBuilder for a
 * fresh, empty bean per row and lets that bean build itself from the row: each public field takes
 * the row's value of the same name, converted to the field's type. Columns the bean has no field
 * for are ignored, and a field the row leaves out keeps its default.
 */
using System.Reflection;
using System.Text.Json;

namespace LocalModels
{
    public abstract class BeanBuilder
    {
        /// <summary>
        /// Fills this bean from one row (a JSON object) and returns it. A value that does not fit
        /// the field's type (for example a number where a string field is declared) throws.
        /// </summary>
        public BeanBuilder Build(JsonElement row)
        {
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                JsonElement value;
                if (row.TryGetProperty(field.Name, out value))
                {
                    field.SetValue(this, value.Deserialize(field.FieldType));
                }
            }
            return this;
        }
    }
}
