/*
 * Declares shared LitJson types: member metadata, typed and untyped exporter and importer
 * delegates, a wrapper factory and a context enum.
 */
using System;
using System.Reflection;

namespace LitJson
{
	internal struct PropertyMetadata
	{
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}


	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
	/// <summary>
	/// Untyped counterpart of ExporterFunc&lt;T&gt;, visible only inside the assembly.
	/// </summary>
	delegate void ExporterFunc     (object obj, JsonWriter writer);


	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
	delegate object     ImporterFunc             (object input);


	public delegate IJsonWrapper WrapperFactory ();

	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
