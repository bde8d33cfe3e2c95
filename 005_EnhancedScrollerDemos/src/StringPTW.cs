// The author's own code, missing from the tree, written from its callers: StringPTW.Traducir, the UI text
// in the user's language (handed on to helperPTW.Traducir).
public static class StringPTW
{
	public static string Traducir(string Texto)
	{
		return helperPTW.Traducir(Texto);
	}
}
