/*
 * Serializable named constructor types, kept in an array with an expanded flag and a selected
 * index starting at -1.
 */
using UnityEngine;

namespace Voxeland5
{
	[System.Serializable]
	public class ConstructorType
	{
		public string name = "Constructor";
	}



	[System.Serializable]
	public class ConstructorTypeList
	{
		public bool expanded;
		public bool changeBlockData;

		public ConstructorType[] array = new ConstructorType[0];
		public int selected = -1;
	}
}
