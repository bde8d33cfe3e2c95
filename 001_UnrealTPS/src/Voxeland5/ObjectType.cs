/*
 * Serializable object types, each a name and prefab transforms, held in a list that implements
 * Layout.ILayered so an editor layout draws each type as a layer: a header with an editable name,
 * then a body of prefab fields with remove and add buttons.
 */
using UnityEngine;

namespace Voxeland5
{
	[System.Serializable]
	public class ObjectType
	{
		public string name = "Object";
		public Transform[] prefabs = new Transform[1];
	}


	[System.Serializable]
	public class ObjectTypeList : Layout.ILayered
	{
		public bool changeBlockData;


		public ObjectType[] array = new ObjectType[0];

		public int selected {get;set;}
		public bool expanded {get;set;}

		public void OnLayerHeader (Layout layout, int num)
		{	
			ObjectType type = array[num];
			layout.margin += 5; layout.rightMargin += 5; 

			layout.Par(24);
			Rect inset = layout.Inset(layout.field.width - 18 - layout.margin - layout.rightMargin);

			// Vertically centres an 18-high label in the row inset; for a 24-high inset it moves
			// down by (24 - 18) / 2 = 3.
			inset.y += (inset.height - 18) / 2;
			inset.height = 18;
			
			type.name = layout.EditableLabel(type.name, inset);

			layout.margin -= 5; layout.rightMargin -= 5; 
		}



		public void OnLayerGUI (Layout layout, int num)
		{
			ObjectType type = array[num];
			layout.margin += 5; layout.rightMargin += 5; 

			// The removal is only recorded inside the loop and applied after it, so the array is
			// not resized while being iterated, and at most one prefab is removed per draw.
			int removeElement = -1;

			for (int n=0; n<type.prefabs.Length; n++)
			{
				layout.Par();
				layout.Field( ref type.prefabs[n], null, layout.Inset(layout.field.width - 20 - layout.margin - layout.rightMargin) );
				
				if (layout.Button(null, layout.Inset(20), "DPLayout_Remove")) removeElement = n;
					
				layout.Par(3);
			}

			if (removeElement >= 0) ArrayTools.RemoveAt(ref type.prefabs, removeElement);
			
			layout.Par();
			// An empty inset pushes the add button to the right edge, in line with the remove
			// buttons.
			layout.Inset(layout.field.width-20 - layout.margin - layout.rightMargin);
			if (layout.Button(null, layout.Inset(20), "DPLayout_Add")) ArrayTools.Add(ref type.prefabs);


			layout.Par(4);

			layout.margin -= 5; layout.rightMargin -= 5; 
		}

		public void AddLayer(int addPos)
		{
			ArrayTools.Insert(ref array, addPos, new ObjectType() {name="Objects Block"});
		}

		public void RemoveLayer(int num)
		{
			ArrayTools.RemoveAt(ref array, num);
		}

		public void SwitchLayers(int num1, int num2)
		{
			ArrayTools.Switch(array, num1,num2);
		}
	}
}
