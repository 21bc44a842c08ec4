/*
 * Door whose moving and rotating parts animate between a closed and an open pose, driven by a
 * shared progress value, time, from 0 (closed) to 1 (open). Locking blocks player use, forces an
 * open door shut, tints the buttons and makes the NavMeshObstacle carve; scripts can still work a
 * locked door through Interact(true). A positive CallDelay makes an opening wait first, showing
 * the Wait material and advancing the ScriptEditor step. Rotation angles are flipped per part
 * depending on which side of the door the main camera is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using JetBrains.Annotations;

public class InteractionTarget_Door : InteractionTarget
{
	private enum _State : int
	{
		Open = 0,
		Close = 1
	}

	[SerializeField] private _State State = _State.Close;
	[SerializeField] private bool _isLocked;

	public float CallDelay;

	public MeshRenderer[] Buttons;
	public Material Locked;
	public Material Unlocked;
	public Material Wait;
	public float speed = 1;

	public AudioClip MoveSound;
	public AudioClip StopSound;

	AudioSource Source;
	NavMeshObstacle Obstacle;

	/// <summary>
	/// These are parallel arrays: each closed or open array must be at least as long as its object
	/// array, because entries are read by the same index.
	/// </summary>
	public Transform[] MovingObjects;
	public Vector3[] MovingObjectsClosed;
	public Vector3[] MovingObjectsOpen;

	public Transform[] RotatingObjects;
	public Vector3[] RotatingObjectsClosed;
	public Vector3[] RotatingObjectsOpen;
	int[] RotationDirection;

	private float time;

	public bool isLocked
	{
		get
		{
			return _isLocked;
		}
		set
		{
			_isLocked = value;
			OnLockedChange();
		}
	}

	void OnLockedChange()
	{
		Interactable = !_isLocked;
		if (State == _State.Open && _isLocked)
		{
			StopAllCoroutines();
			Close();
		}
		SetButtonsMaterial(_isLocked ? Locked : Unlocked);
		Obstacle.carving = _isLocked;
	}

	void SetButtonsMaterial(Material material)
	{
		for (int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].sharedMaterial = material;
		}
	}

	protected override void Init()
	{
		Obstacle = GetComponent<NavMeshObstacle>();
		List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
		groups.AddRange(Resources.FindObjectsOfTypeAll <AudioMixerGroup> ());

		Source = gameObject.AddComponent<AudioSource>();
		// Routes the door's sounds into the loaded mixer group named "Effects"; Find yields null
		// when no group has that name.
		Source.outputAudioMixerGroup = groups.Find(query => query.name == "Effects");

		Interactable = !_isLocked;
		SetButtonsMaterial(_isLocked ? Locked : Unlocked);
		Obstacle.carving = _isLocked;
		SetObjectsTransforms();
	}

	int GetRotationDirection(Transform door)
	{
		Vector3 doorcenter = door.GetComponentInChildren<MeshRenderer>().bounds.center;
		Vector3 dir = Vector3.Normalize(doorcenter - Camera.main.transform.position);
		// Returns +1 or -1: the sign of the dot product of this door's up axis with the direction
		// from the main camera to the part's mesh centre. Mathf.Sign gives +1 for zero, so a
		// perpendicular view counts as +1.
		return (int)Mathf.Sign(Vector3.Dot(dir, transform.up));
	}

	void SetObjectsTransforms()
	{
		for (int i = 0; i < MovingObjects.Length; i++)
		{
			if (MovingObjects[i] != null)
			{
				MovingObjects[i].localPosition = State == _State.Open ? MovingObjectsOpen[i] : MovingObjectsClosed[i];
			}
		}
		RotationDirection = new int[RotatingObjects.Length];
		if (RotationDirection.Length > 0)
		{
			for (int i = 0; i < RotatingObjects.Length; i++)
			{
				RotationDirection[i] = GetRotationDirection(RotatingObjects[i]);
			}
		}

		for (int i = 0; i < RotatingObjects.Length; i++)
		{
			if (RotatingObjects[i] != null)
			{
				// The open rotation is the stored Euler angles scaled by the direction, so a part
				// set to open at (0, 90, 0) opens to (0, -90, 0) when the sign is -1.
				RotatingObjects[i].localRotation = State == _State.Open ? Quaternion.Euler(RotationDirection[i]*RotatingObjectsOpen[i]) : Quaternion.Euler(RotatingObjectsClosed[i]);
			}
		}

		Obstacle.enabled = State == _State.Close;
	}

	public override void isPlayer()
	{
		UpdateTarget();
	}
    
	public override void NotPlayer(Collider other)
	{ }

	public override void Interact(bool byscript = false)
	{
		if(isLocked && !byscript)
		{
			return;
		}
		base.Interact(false);
		// Because time is shared, reversing mid-motion continues from the current pose. For
		// example, opening at time 0.4 and then interacting runs IEClose from 0.4 down to 0.
		StopAllCoroutines();
		if(State == _State.Open)
		{
			Close();
        }
		else
		{
			Open();
		}

		if (!byscript)
		{
			UpdateTarget();
		}
    }

	void Open()
	{
		if(State==_State.Open)
		{
			return;
		}
		State = _State.Open;
		PlaySound(MoveSound, true);
		// When the door is inactive the state still flips, but the parts stay where they are until
		// SetObjectsTransforms runs.
		if (isActiveAndEnabled)
		{
			StartCoroutine(IEOpen());
		}
	}

	IEnumerator IEOpen()
	{
		// The delay is used up: CallDelay is counted down to 0 and left there, so only the first
		// opening waits.
		if(CallDelay >Mathf.Epsilon)
		{
			Interactable = false;
            Singleton<ScriptEditor>.GetInstance().NextStep();
			SetButtonsMaterial(Wait);
			while(CallDelay > 0)
			{
				CallDelay-= Time.deltaTime;
				yield return null;
			}
			CallDelay = 0;
			Interactable = true;
			SetButtonsMaterial(Unlocked);
		}
		// Directions are recomputed here, so the swing follows where the camera is when the door
		// starts opening.
		RotationDirection = new int[RotatingObjects.Length];
		if (RotationDirection.Length > 0)
		{
			for (int i = 0; i < RotatingObjects.Length; i++)
			{
				RotationDirection[i] = GetRotationDirection(RotatingObjects[i]);
			}
		}
		while (time < 1)
		{
			for (int i = 0; i < MovingObjects.Length; i++)
			{
				MovingObjects[i].localPosition = Vector3.Lerp(MovingObjectsClosed[i], MovingObjectsOpen[i], time);
			}

			for (int i = 0; i < RotatingObjects.Length; i++)
			{
				RotatingObjects[i].localRotation = Quaternion.Lerp(Quaternion.Euler(RotatingObjectsClosed[i]), Quaternion.Euler(RotationDirection[i] * RotatingObjectsOpen[i]), time);
			}
			// With speed 1 the door opens in about a second; with speed 2 in about half a second.
			time += Time.deltaTime * speed;
			yield return null;
		}
		SetObjectsTransforms();
		time = 1;
		// The stop sound starts one frame after the final snap and replaces the looping move
		// sound.
		yield return null;
		PlaySound(StopSound, false);
		Obstacle.enabled = false; 
	}

	void Close()
	{
		if (State == _State.Close)
		{
			return;
		}
		State = _State.Close;
		PlaySound(MoveSound, true);
		if (isActiveAndEnabled)
		{
			StartCoroutine(IEClose());
		}
	}

	IEnumerator IEClose()
	{
		// The obstacle is enabled before closing begins, so navigation treats the doorway as
		// blocked for the whole motion.
		Obstacle.enabled = true;
		while (time > 0)
		{
			for (int i = 0; i < MovingObjects.Length; i++)
			{
				MovingObjects[i].localPosition = Vector3.Lerp(MovingObjectsClosed[i], MovingObjectsOpen[i], time);
			}

			for (int i = 0; i < RotatingObjects.Length; i++)
			{
				RotatingObjects[i].localRotation = Quaternion.Lerp(Quaternion.Euler(RotatingObjectsClosed[i]), Quaternion.Euler(RotationDirection[i] * RotatingObjectsOpen[i]), time);
			}
			time -= Time.deltaTime * speed;
			yield return null;
		}
		SetObjectsTransforms();
		time = 0;
		yield return null;
		PlaySound(StopSound, false);
	}

	void UpdateTarget()
	{
		Singleton<InteractionManager>.GetInstance().ClearTarget(this);
		// A locked door only clears its prompt and registers nothing.
		if (!isLocked)
		{
			Singleton<InteractionManager>.GetInstance().SetTarget(this, TimeToFill, State == _State.Open ? "Close" : CallDelay > Mathf.Epsilon ? "Call" : "Open", true);
		}
	}

	public override void Drop()
	{
    }
	
	public void Lock()
	{
		isLocked = true;
    }

	public void Unlock()
	{
		isLocked = false;
    }

	void PlaySound(AudioClip clip, bool loop)
	{
		Source.Stop();
		Source.clip = clip;
		Source.loop = loop;
		Source.Play();
	}
}
