/*
 * Slides a panel down by a set local distance and back up at constant speed, running an optional
 * callback on arrival. StartRun fixes speed and distance, then slides the panel down: always when
 * not logged in to Facebook or when loading failed, otherwise only once Facebook data is loaded
 * and the player or an app-using friend has a score other than 0 or -1 for the current level.
 */
using UnityEngine;

public class BrameroFriendPanel : MonoBehaviour {

	public delegate void CallBack();
	private CallBack cb;
	public BrameroPlayWindowScrollArea scrScrolArea;

	private Transform  t;
	private Vector3 UpPosition;
	private Vector3 DownPosition;
	private float Speed;
	private bool toDown;
	private bool ParametersIsSet;
	private bool bRun;
	private bool isNewCb;


	void Awake() {
		t = transform;
	}


	/// <summary>
	/// Only the first call counts: up is where the panel sits then and down is that point lowered
	/// by the distance, so later calls, such as RetryStartRun's with 0, change nothing.
	/// </summary>
	void SetParameters (float _Speed, float _LocalDistoDown) {
		if (!ParametersIsSet) {
			Speed = _Speed;
			UpPosition = t.localPosition;
			DownPosition = UpPosition;
			DownPosition.y -= _LocalDistoDown;
			ParametersIsSet = true;
		}
	}


	public void Init (bool _toDown, CallBack _CallBack) {
		isNewCb = true;
		cb = _CallBack;
		Init (_toDown);
	}


	/// <summary>
	/// A callback survives only when the public overload set it just before; any other call clears
	/// it, so slides started by StartRun run without one.
	/// </summary>
	private void Init (bool _toDown) {
		if (isNewCb) {
			isNewCb = false;
		} else {
			cb = null;
		}
		if (ParametersIsSet) {
			toDown = _toDown;
			bRun = true;
		} else {
			Debug.LogError ("Перед вызовом этого метода, нужно установить параметры. Use  SetParameters(float _Speed, float DistoDown)");
		}
	}


	void Update () {
		if (bRun) {
			if (toDown) {
				// Steps until the panel reaches or passes the target, then snaps to it exactly,
				// removing the last frame's overshoot before the callback runs.
				if (t.localPosition.y > DownPosition.y) {
					t.Translate (0, -Speed * Time.deltaTime, 0);
				} else {
					bRun = false;
					t.localPosition = DownPosition;
					if (cb != null) {
						cb.Invoke ();
					}
				}
			} else {
				if (t.localPosition.y < UpPosition.y) {
					t.Translate (0, Speed * Time.deltaTime, 0);
				} else {
					bRun = false;
					t.localPosition = UpPosition;
					if (cb != null) {
						cb.Invoke ();
					}
				}
			}
		}
	}


	internal void StartRun (float _Speed, float _LocalDistoDown) {
		SetParameters (_Speed, _LocalDistoDown);
		if (FB.IsLoggedIn) {
			if (StaticMethods.isGoodLoading) {
				if (FacebookManager.Instance.IsLoaded) {
					bool isGood = false;
					int score = FacebookManager.Instance.Player.CustomProperties.GetData (BrameroCamAdmin.PressLevel).Score;
					if (score != 0 && score != -1) {
						isGood = true;
					} else {
						for (int i = 0; i < FacebookManager.Instance.Player.Friends.AppUsers.Count; i++) {
							FacebookUser user = FacebookManager.Instance.Player.Friends.AppUsers [i];
							score = user.CustomProperties.GetData (BrameroCamAdmin.PressLevel).Score;
							if (score != 0 && score != -1) {
								isGood = true;
								break;
							}
						}
					}
					if (isGood) {
						scrScrolArea.SetParameters ();
						Init (true);
					}
				} else {
					// Data not loaded yet: checks again in one second through RetryStartRun,
					// repeating until loading finishes.
					Invoke ("RetryStartRun", 1f);
				}
			} else {
				scrScrolArea.SetParameters ();
				Init (true);
			}
		} else {
			scrScrolArea.SetParameters ();
			Init (true);
		}
	}


	void RetryStartRun () {
		StartRun (Speed, 0f);
	}
	

}
