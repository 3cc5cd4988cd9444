/*
 * Keeps up to 13 FollowBG objects and calls CustomUpdate on each stored one every LateUpdate.
 */
using UnityEngine;

namespace IxvaLia
{
	public sealed class GUIDisplay : MonoBehaviour
	{
		private Vector2 direction = Vector2.up;
		
		private FollowBG[] bgArray = new FollowBG[13];
		
		public bool DrawSlice = false;

		/// <summary>
		/// Takes the first empty slot; once all 13 are filled the object is not stored.
		/// </summary>
		public void AddBG(FollowBG bg)
		{
			for (int i = 0; i < bgArray.Length; i++)
			{
				if (this.bgArray[i] == null)
				{
					bgArray[i] = bg;
					break;
				}
			}
		}
		
		private void LateUpdate()
		{
			for (int n = 0; n < bgArray.Length; n++)
			{
				if (this.bgArray[n] != null)
					bgArray[n].CustomUpdate();
			}
		}
	}
}
