// A stand-in for the Milefen backend services: its in-memory store, one list of records per entity type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Galsavel.Milefen.Core.Domain;
using Galsavel.Milefen.Core.Infrastructure;

namespace MilefenServices
{
    public class EntityStore
    {
        private readonly Dictionary<Type, List<object>> records = new Dictionary<Type, List<object>>();

        /// <summary>
        /// Stores the entity by Id (a new Id when empty), replacing a stored one with that Id.
        /// </summary>
        public object Put(object entity)
        {
            PropertyInfo id = entity.GetType().GetProperty("Id");
            object key = id.GetValue(entity);
            if (key == null || key.Equals(DefaultOf(id.PropertyType)))
            {
                key = Guid.NewGuid();
                id.SetValue(entity, key);
            }

            lock (records)
            {
                List<object> list = ListOf(entity.GetType());
                int index = list.FindIndex(stored => key.Equals(id.GetValue(stored)));
                if (index < 0)
                {
                    list.Add(entity);
                }
                else
                {
                    list[index] = entity;
                }
            }

            return entity;
        }

        public void Remove(object entity)
        {
            object key = entity.GetType().GetProperty("Id").GetValue(entity);
            lock (records)
            {
                ListOf(entity.GetType()).RemoveAll(stored => Equals(key, stored.GetType().GetProperty("Id").GetValue(stored)));
            }
        }

        public object Find(Type type, object id)
        {
            lock (records)
            {
                return ListOf(type).FirstOrDefault(stored => Equals(id, type.GetProperty("Id").GetValue(stored)));
            }
        }

        public List<object> All(Type type)
        {
            lock (records)
            {
                return ListOf(type).ToList();
            }
        }

        public void Clear()
        {
            lock (records)
            {
                records.Clear();
            }
        }

        /// <summary>
        /// The answer to an operation, by the stand-in's rules: Add stores (each record of a list it is given), Update replaces, Delete removes,
        /// Get finds by Id; any other operation answers the stored records as a grid (paged), a list, or the one
        /// with the Guid it is given; anything else is the default of its return type.
        /// </summary>
        public object Answer(string operation, object[] arguments, Type resultType)
        {
            object entity = arguments.LastOrDefault(IsEntity);
            IList entities = arguments.OfType<IList>().LastOrDefault(list => list.Cast<object>().Any(IsEntity));
            switch (operation)
            {
                case "Add" when entity != null:
                    Put(entity);
                    return resultType.IsInstanceOfType(entity) ? entity : DefaultOf(resultType);
                case "Add" when entities != null:
                    foreach (object item in entities)
                    {
                        Put(item);
                    }

                    return resultType.IsInstanceOfType(entities) ? entities : DefaultOf(resultType);
                case "Update" when entity != null:
                    Put(entity);
                    return DefaultOf(resultType);
                case "Delete" when entity != null:
                    Remove(entity);
                    return DefaultOf(resultType);
            }

            if (resultType.IsGenericType && resultType.GetGenericTypeDefinition() == typeof(GridResult<>))
            {
                return Grid(resultType, arguments.OfType<GridOptions>().FirstOrDefault());
            }

            Type itemType = ItemTypeOf(resultType);
            if (itemType != null)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                All(itemType).ForEach(item => list.Add(item));
                return resultType.IsInstanceOfType(list) ? list : DefaultOf(resultType);
            }

            object guid = arguments.FirstOrDefault(argument => argument is Guid);
            if (IsEntityType(resultType) && guid != null)
            {
                return Find(resultType, guid);
            }

            return DefaultOf(resultType);
        }

        private object Grid(Type resultType, GridOptions gridOptions)
        {
            Type itemType = resultType.GetGenericArguments()[0];
            List<object> all = All(itemType);
            IEnumerable<object> page = gridOptions == null
                ? all
                : all.Skip((gridOptions.Page - 1) * gridOptions.PageSize).Take(gridOptions.PageSize);

            IList data = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            foreach (object item in page)
            {
                data.Add(item);
            }

            object grid = Activator.CreateInstance(resultType);
            resultType.GetProperty("Data").SetValue(grid, data);
            resultType.GetProperty("Total").SetValue(grid, all.Count);
            return grid;
        }

        private List<object> ListOf(Type type)
        {
            if (!records.TryGetValue(type, out List<object> list))
            {
                records[type] = list = new List<object>();
            }

            return list;
        }

        private static Type ItemTypeOf(Type type)
        {
            if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type))
            {
                return null;
            }

            Type enumerable = type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            Type item = enumerable?.GetGenericArguments()[0];
            return item != null && IsEntityType(item) ? item : null;
        }

        private static bool IsEntity(object argument) => argument != null && IsEntityType(argument.GetType());

        private static bool IsEntityType(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Entity<>))
                {
                    return true;
                }
            }

            return false;
        }


        public static object DefaultOf(Type type) =>
            type == typeof(void) || !type.IsValueType ? null : Activator.CreateInstance(type);
    }
}
