using System;
using System.Collections.ObjectModel;

namespace SYRIVO.Sdk.Core
{
    /// <summary>
    /// Checks the arguments of a call before any request is sent
    /// </summary>
    public static class ParameterValidation
    {
        /// <summary>
        /// Checks that a string argument is neither null nor empty
        /// </summary>
        /// <param name="name">the name of the parameter</param>
        /// <param name="value">the value of the parameter</param>
        public static void Validate(string name, string value)
        {
            CheckNotNull(name, value);
            if (value.Length == 0)
            {
                throw new ArgumentException("The value must not be empty.", name);
            }
        }

        /// <summary>
        /// Checks that an argument is not null
        /// </summary>
        /// <param name="name">the name of the parameter</param>
        /// <param name="value">the value of the parameter</param>
        public static void Validate(string name, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        /// <summary>
        /// Checks that a string argument is not null; an empty string is allowed
        /// </summary>
        /// <param name="name">the name of the parameter</param>
        /// <param name="value">the value of the parameter</param>
        public static void CheckNotNull(string name, string value)
        {
            Validate(name, (object)value);
        }

        /// <summary>
        /// Checks that a collection is neither null nor empty, and that none of its elements is
        /// null or empty
        /// </summary>
        /// <param name="name">the name of the parameter</param>
        /// <param name="values">the collection</param>
        public static void ValidateCollectionAndElements(string name, Collection<string> values)
        {
            Validate(name, (object)values);
            if (values.Count == 0)
            {
                throw new ArgumentException("The collection must not be empty.", name);
            }
            foreach (string value in values)
            {
                Validate(name, value);
            }
        }
    }
}
