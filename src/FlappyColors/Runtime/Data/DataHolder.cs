/*
 * Loads the DataHolder asset from the Resources path "Data/DataHolder" into Instance when
 * Initialize runs. Data and the two fields give its general and revive settings, and Data needs
 * Initialize first.
 */
using System;
using UnityEngine;

namespace FlappyColors.Runtime.Data
{
	public class DataHolder : ScriptableObject
	{
		public static DataHolder Instance { get; private set; }

		/// <summary>
		/// The same object as Instance.generalData.
		/// </summary>
		public static GeneralData Data => Instance.generalData;

		public GeneralData generalData;
		public ReviveData ReviveData;

		public static void Initialize ()
		{
			Instance = Resources.Load<DataHolder>("Data/DataHolder");
		}
	}

	[Serializable]
	public class GeneralData
	{
		public float FlapSpeed;
		public float ForwardSpeed;
		public float DeathShowTime;
	}
}
