/*
 * Drives a combat selection marker that moves between four named anchor points found in the scene,
 * labelling each choice and animating it with DOTween. Setup must run first, since every other
 * method uses the objects and anchor list it collects. ShowMarker and HideMarker fade the marker
 * in and out. TryMoveMarker turns Up and Down input into a wrapped index change and hands off to
 * UpdateMarker. UpdateMarker tweens the marker to its new anchor and then starts looping idle
 * pulses.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Rewired;
using TMPro;

public class CombatSelectionMarkerHandler : MonoBehaviour
{

	public int MarkerIndex{get{return markerIndex;}}
	float textMarkerScale;
	int markerIndex;
	GameObject marker;
	Transform startMarkerParent;
	List<GameObject> markerPositions;
	Tween markerTween;
	Tweener markerIdleIcon;
	Tweener markerIdleBackground;
	Player player;
	TextMeshProUGUI textMarker;
	bool isHidden;
	public bool IsHidden{get{return isHidden;}}
	Tween tweenShow;

	internal void Setup(Player player)
	{
		this.player = player;
		marker = GameObject.Find("CombatMarker");
		textMarker = GameObject.Find("CombatMarkerText").GetComponent<TextMeshProUGUI>();
		// Only the x scale is kept; ResetTextScale applies it to all three axes.
		textMarkerScale = textMarker.transform.localScale.x;
		startMarkerParent = marker.transform.parent;
		markerPositions = new List<GameObject>();
		// Anchor order sets the index meaning: 0 body, 1 weapon, 2 shield, 3 special.
		markerPositions.Add(GameObject.Find("MarkerPositionBody"));
		markerPositions.Add(GameObject.Find("MarkerPositionWeapon"));
		markerPositions.Add(GameObject.Find("MarkerPositionShield"));
		markerPositions.Add(GameObject.Find("MarkerPositionSpecial"));
	}

	internal void SetMarkerParent()
	{
		// Undoes the reparenting done in UpdateMarker by returning the marker to the parent it had
		// at Setup.
		marker.transform.SetParent(startMarkerParent);
	}

	internal void ShowMarker(bool resetPosition)
	{
		if(resetPosition) markerIndex = 0; 
		isHidden = false;
		var markerCG = marker.GetComponent<CanvasGroup>();
		markerCG.alpha = 0;
		markerCG.DOFade(1, 0.5f);
		// The marker starts 100 units to the right of its anchor and slides in while fading.
		Vector3 startMarkerPosition = markerPositions[markerIndex].GetComponent<RectTransform>().position + new Vector3(100, 0, 0);
		marker.transform.position = startMarkerPosition;
		
		tweenShow = marker.transform.DOMove(markerPositions[markerIndex].GetComponent<RectTransform>().position, 0.5f);
	}

	internal void HideMarker()
	{
		// Repeated hide calls return early, so the fade-out is not restarted.
		if(isHidden) return;
		isHidden = true;
		var markerCG = marker.GetComponent<CanvasGroup>();
		markerCG.alpha = 1;
		markerCG.DOFade(0, 0.5f);
	}

	internal void UpdateMarker()
	{
		textMarker.text = markerIndex == 0 ? "TACKLE" : markerIndex == 1 ? "STRIKE" :  markerIndex == 2 ? "BASH" :  markerIndex == 3 ? "SKILL" : "";
		// With temporary armor, index 0 is relabelled from TACKLE to PUNCH.
		if(markerIndex == 0 && player.HasTempArmor) textMarker.text = "PUNCH";

		// Any move still running is finished before the new one starts.
		if(markerTween != null) markerTween.Complete();
		markerTween = null;

		if(markerIdleIcon != null) 
		{
			markerIdleIcon.Pause();
			marker.transform.Find("Icon").DOScale(1, 0.25f);
		}
		if(markerIdleBackground != null) 
		{
			markerIdleBackground.Pause();
			marker.transform.Find("Background").DOScale(1, 0.25f);
		}
		markerTween = marker.transform.DOMove(markerPositions[markerIndex].GetComponent<RectTransform>().position, 0.25f).SetEase(Ease.InOutBack).OnComplete(StartMarkerIdle);
		// Parenting to the anchor makes the marker follow that anchor afterwards.
		marker.transform.SetParent(markerPositions[markerIndex].transform);
	}

	internal void StartMarkerIdle()
	{
		if(markerIdleIcon != null)
		{
			markerIdleIcon.Kill(true);
			marker.transform.Find("Icon").localScale = Vector3.one;
		}

		if(markerIdleBackground != null)
		{
			markerIdleBackground.Kill(true);
			marker.transform.Find("Background").localScale = Vector3.one;
		}
		
		// SetLoops(-1) repeats forever, until the next StartMarkerIdle kills it and resets the
		// scale.
		markerIdleIcon = marker.transform.Find("Icon").DOPunchScale(new Vector3(0.5f, 0.5f, 0), 1, 1, 1).SetLoops(-1);
		markerIdleBackground = marker.transform.Find("Background").DOPunchScale(new Vector3(0.125f, 0.25f, 0), 1, 1, 1).SetLoops(-1);
	}

	internal bool TryMoveMarker(Enums.Direction direction)
	{
		if(isHidden) return false;
		int startIndex = markerIndex;

		// Finishes any slide-in from ShowMarker so it does not fight the new move.
		if(tweenShow != null) tweenShow.Complete();
		tweenShow = null;

		if(direction == Enums.Direction.Up) 
		{
			markerIndex --;
		}
		else if(direction == Enums.Direction.Down) 
		{
			markerIndex ++;
		}
		else 
		{
			return false;
		}

		// Wraps around: Up from 0 gives -1, which becomes 3, and Down from 3 gives 4, which
		// becomes 0.
		if(markerIndex == -1) markerIndex = 3;
		else if(markerIndex == 4) markerIndex = 0;

		markerIndex = Mathf.Clamp(markerIndex, 0, 3);
		if(startIndex != markerIndex)
		{
			UpdateMarker();
			return true;
		}
		return false;
	}

	internal void ResetTextScale()
	{
		textMarker.enabled = true;
		textMarker.transform.localScale = new Vector3(textMarkerScale, textMarkerScale, textMarkerScale);
	}
}
