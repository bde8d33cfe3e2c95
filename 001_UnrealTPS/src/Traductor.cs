using I2.Loc;

public static class Traductor
{

	internal static string Traducir(string p, params string[] parametros)
	{
		string arg = Traductor.Traducir(p);
		// The translated text is used as the format string.
		return string.Format(arg, parametros);
	}// Metodo de traduccion

	internal static string Traducir(string p)
	{
		string text = ScriptLocalization.Get(p);
		// An empty result means no translation, so the key itself is shown instead.
		if (text == string.Empty)
		{
			return p;
		}
		return text;
	}// Metodo de traduccion
}// Clase traductora
