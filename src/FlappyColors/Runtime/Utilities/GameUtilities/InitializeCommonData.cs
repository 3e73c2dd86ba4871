using FlappyColors.Runtime.Data;
using FlappyColors.Runtime.Utilities.DataUtilities;
using FlappyColors.Runtime.Utilities.SoundUtilities;

namespace FlappyColors.Runtime.Utilities.GameUtilities
{
	public static class InitializeCommonData
	{
		static bool _performed;

		/// <summary>
		/// Every driver calls this on waking; only the first call in the process loads the data.
		/// </summary>
		public static void Perform ()
		{
			if(_performed)
			{
				return;
			}

			_performed = true;

			ColorMap.Initialize();
			DataHolder.Initialize();
			LevelManager.Initialize();
			SoundControl.Apply();
		}
	}
}
