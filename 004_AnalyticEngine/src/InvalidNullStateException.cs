/*
 * Exception for a value found null where it must not be; its message is the given property name
 * followed by "is null".
 */
using System;


namespace Analytic.Engine
{
	/// <summary>
	/// Indicates that a property or variable falsely permitted to be null has been null.
	/// This is created because .Net 2.0 ds not have a [NotNull] attribute
	/// </summary>
	public class InvalidNullStateException : InvalidOperationException
	{
		public InvalidNullStateException(string propertyName) : base(propertyName + " is null")
		{
		}
	}
}
