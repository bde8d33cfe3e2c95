// The author's own code, missing from the tree, written from its callers: the kind of a reflected field
// (TypeExtensions.ToTypeMIMENIX maps a Type to it; FieldBaseMIMENIX saves it as its number).
public enum TypesMIMENIX
{
	NoDefinido,
	Bool,
	Byte,
	Char,
	Interger,
	Float,
	String,
	DateTime,
	Enum,
	Vector2,
	Vector3,
	Vector4,
	Color,
	Color32,
	Texture,
	Texture2D,
}
