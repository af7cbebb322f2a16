using System;


namespace LitJson
{
	/// <summary>
	/// The reader or writer context a JSON token is checked against.
	/// </summary>
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}

    /// <summary>
    /// The type of JSON encoding used by a JsonData instance.
    /// </summary>
    public enum JsonType
    {
        /// <summary>
        /// Uninitialized JsonData instance.
        /// </summary>
        None,

        /// <summary>
        /// JSON object (key/value pair collection).
        /// </summary>
        Object,

        /// <summary>
        /// JSON array (list of values).
        /// </summary>
        Array,

        /// <summary>
        /// JSON string (text value).
        /// </summary>
        String,

        /// <summary>
        /// JSON integer numeric (in system memory, the underlying value is stored as an <see cref="T:System.Int32"/>). 
        /// </summary>
        Int,

        /// <summary>
        /// JSON integer numeric (in system memory, the underlying value is stored as an <see cref="T:System.Int64"/>). 
        /// </summary>
        Long,

        /// <summary>
        /// JSON single-precision floating point numeric (in system memory, the underlying value is stored as a <see cref="T:System.Single"/>).
        /// </summary>
        Single,

        /// <summary>
        /// JSON double-precision floating point numeric (in system memory, the underlying value is stored as a <see cref="T:System.Double"/>). 
        /// </summary>
        Double,

        /// <summary>
        /// JSON boolean (in system memory, the underlying value is stored as a <see cref="T:System.Boolean"/>).
        /// </summary>
        Boolean,
    }
}
