/*
 * Read access to one data table. The table is the text asset in Resources named after the bean
 * type (MergeItem_Item, Player_Item, ...): a JSON array with one object per row. It is loaded once,
 * on the first lookup; each row is built through a fresh bean from GetBuilder and keyed by
 * GetBeanKey. A missing table is an error, since nothing in the game can run without its data.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace LocalModels
{
    public abstract class LocalModel<T, K> where T : BeanBuilder
    {
        private List<T> elements;
        private Dictionary<K, T> elementsById;

        /// <summary>
        /// An empty bean of the row type; the base class asks for one per row.
        /// </summary>
        protected abstract BeanBuilder GetBuilder();

        /// <summary>
        /// The key a row is found by in GetElementById.
        /// </summary>
        protected abstract K GetBeanKey(T bean);

        /// <summary>
        /// The row with this key, or null when the table holds none.
        /// </summary>
        public T GetElementById(K id)
        {
            Load();
            T bean;
            if (elementsById.TryGetValue(id, out bean))
            {
                return bean;
            }
            return default(T);
        }

        /// <summary>
        /// Every row in the order of the table file. The list is shared: callers must not change it.
        /// </summary>
        public IList<T> GetAllElement()
        {
            Load();
            return elements;
        }

        private void Load()
        {
            if (elements != null)
            {
                return;
            }
            string tableName = typeof(T).Name;
            TextAsset asset = Resources.Load<TextAsset>(tableName);
            if (asset == null)
            {
                throw new InvalidOperationException("Data table not found in Resources: " + tableName);
            }
            List<T> rows = new List<T>();
            Dictionary<K, T> rowsById = new Dictionary<K, T>();
            using (JsonDocument document = JsonDocument.Parse(asset.text))
            {
                foreach (JsonElement row in document.RootElement.EnumerateArray())
                {
                    T bean = (T)GetBuilder().Build(row);
                    // A repeated key is a broken table and throws here.
                    rowsById.Add(GetBeanKey(bean), bean);
                    rows.Add(bean);
                }
            }
            elementsById = rowsById;
            elements = rows;
        }
    }
}
