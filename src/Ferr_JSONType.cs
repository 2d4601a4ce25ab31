/// <summary>
/// Names five kinds of JSON value: string, number, object, array and bool.
/// </summary>
public enum Ferr_JSONType
{
	String, Number, Object, Array, Bool,
}
