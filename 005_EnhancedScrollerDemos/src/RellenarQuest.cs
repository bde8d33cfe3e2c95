using UnityEngine;


	/// <summary>
	/// Holds a Quest reference for the inspector. Start and Update do nothing.
	/// </summary>
	public class RellenarQuest : MonoBehaviour
	{
		public GameObject Quest;
		
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{
		}
	}
