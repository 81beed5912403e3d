using UnityEngine;

/// <summary>
/// Seven slots laid out 85 units apart, kept sorted so that buffs with more time left sit further
/// left.
/// </summary>
public class UIBuffManager : MonoBehaviour
{
		public GameLogic gameLogic; // Set in Editor

		private GameObject buffPanel;
		private Vector3[] gridPositions = new Vector3[7]; // Hardcoded a 7 slot Buff Manager layout
		private UIBuff[] buffSlotList = new UIBuff[7]; // Hardcoded a 7 slot Buff Manager layout

		public void Initialize ()
		{
				buffPanel = GameObject.Find ("Buffs (List)");
				GameObject gs = GameObject.Find ("GlobalScripts");
				GlobalScripts gls = gs.GetComponent<GlobalScripts> ();
				gls.buffManager = this;

				Vector3 initPos = GameObject.Find ("BuffBaseGridLocator").transform.localPosition;
				for (int i = 0; i < gridPositions.Length; i++) {
						gridPositions [i] = new Vector3 (initPos.x + (i * 85), initPos.y, 0.0f);
				}
		}
		
		public void ClearBuffs ()
		{
				for (int i = 0; i < 7; i++) {
						buffSlotList [i] = null;
				}
		}

		public void AddInstantBuff (PowerUpLogic.PowerUpType _powerUpType, Vector3 _powerUpPosition)
		{
				GameObject buff = (GameObject)Instantiate (Resources.Load ("InstantBuff"), Vector3.zero, Quaternion.identity);
				buff.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
				buff.transform.localPosition = _powerUpPosition;
				UIInstantBuff uiBuff = buff.GetComponent<UIInstantBuff> ();
				uiBuff.InitializeInstantBuff (_powerUpType, _powerUpPosition);
		}
	
		public int AddBuff (PowerUpLogic.PowerUpType _powerUpType, float _duration, Vector3 _powerUpPosition)
		{
				// A buff in the last slot means all seven are filled, since removals pack the list
				// to the left.
				if (buffSlotList [6] != null) {
						return 0; // List is full
				}

				GameObject buff = (GameObject)Instantiate (Resources.Load ("Buff"), Vector3.zero, Quaternion.identity);
				buff.transform.parent = buffPanel.transform;
				buff.transform.localScale = Vector3.one;
				
				UIBuff uiBuff = buff.GetComponent<UIBuff> ();
				uiBuff.InitializeBuff (_powerUpType, _duration, _powerUpPosition, 0, this);
				
				// Find the slot first, then shift the later buffs right, then insert; the order
				// keeps the list sorted.
				int freeSlotIndex = FindIndexSlot (uiBuff);
				ShiftSlotsRight (freeSlotIndex);
				buffSlotList [freeSlotIndex] = uiBuff;
				buff.transform.localPosition = gridPositions [freeSlotIndex];
				
				// The reason that we do this after the list is created, is because we don't know where the buffs position is going to be
				// in the list until the end of the method. So - just make sure you UpdatePositions at the end!
				UpdateBuffPosition ();
				
				return freeSlotIndex;
		}

		public void RemoveBuff (int _slotIndex)
		{
				buffSlotList [_slotIndex] = null;
				
				// Moves each later buff one slot left to close the gap.
				for (int i = _slotIndex; i < buffSlotList.Length; i++) {
						if (buffSlotList [i] != null) {
								UIBuff tempUIBuff = buffSlotList [i];
								buffSlotList [i - 1] = tempUIBuff;
								buffSlotList [i] = null;
						}					
				}
				
				UpdateBuffPosition ();
		}

		private void UpdateBuffPosition ()
		{
				// Update buff positions
				for (int i = 0; i < 7; i++) {
						if (buffSlotList [i] != null) {
								buffSlotList [i].SetSlotIndex (i);
								buffSlotList [i].AddMoveTween (gridPositions [i]);
						}
				}
		}

		private void ShiftSlotsRight (int _index)
		{
				// Walks from the end so that each buff moves before the one in front of it
				// overwrites its slot.
				for (int i = buffSlotList.Length - 1; i >= _index; i--) {			
						if (buffSlotList [i] != null) {
								UIBuff tempUIBuff = buffSlotList [i];
								buffSlotList [i + 1] = tempUIBuff;
						}
				}
		}

		private int FindIndexSlot (UIBuff _uiBuff)
		{
				int returnSlot = 0;
				
				// The list is empty - return the first slot as valid!
				if (buffSlotList.Length == 0) {
						return returnSlot;
				}
				
				// Run through the list, and find the first slot we can match the duration with, the rest there be far away!
				for (int i = 0; i < buffSlotList.Length; i++) {
						if (buffSlotList [i] != null) {
								// Inserting ahead of the first buff with less time left than the
								// new buff's full duration keeps the list sorted by time left.
								if (buffSlotList [i].GetRemainingDuration () < _uiBuff.GetDuration ()) {
										return i;
								}
						} else {
								return i; // The slot was null - meaning its empty!
						}
				}
				
				// All buffs must have higher duration time, so just return the last slot
				return returnSlot;
		}
}
