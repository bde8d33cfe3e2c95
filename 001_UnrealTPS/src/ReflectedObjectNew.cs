// The author's own code, missing from the tree, written from its callers (ReflectedObjectPTW):
// ReflectedObjectNew, the reflection of one object: the object itself and its fields (instance and
// static, public and not, base class fields included), in declaration order, each once.
using System;
using System.Collections.Generic;
using System.Reflection;

public class ReflectedObjectNew
{
	public object RootObject;
	public List<FieldInfo> Fields = new List<FieldInfo>();

	public ReflectedObjectNew(object Objeto)
	{
		RootObject = Objeto;
		if (Objeto == null)
			return;
		HashSet<string> Vistos = new HashSet<string>();
		for (Type t = Objeto.GetType(); t != null && t != typeof(object); t = t.BaseType)
		{
			FieldInfo[] Campos = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
			for (int i = 0; i < Campos.Length; i++)
			{
				if (Vistos.Add(Campos[i].Name))
					Fields.Add(Campos[i]);
			}
		}
	}
}
