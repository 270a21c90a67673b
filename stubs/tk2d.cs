// Stand-in for 2D Toolkit (tk2d): text meshes, sprites and the UI items that the scripts in src/ use,
// with Click and Scroll for a host to press them. Nothing is drawn.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = new Color(1, 1, 1, 1);
}

public class tk2dBaseSprite : MonoBehaviour { public int spriteId; }
public class tk2dSprite : tk2dBaseSprite { }

/// <summary>A click raises OnClickUIItem and sends the message to its target, handing this item.</summary>
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";
	public event Action<tk2dUIItem> OnClickUIItem;

	public void Click()
	{
		OnClickUIItem?.Invoke(this);
		if (sendMessageTarget)
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
	}
}

/// <summary>A click flips IsOn and raises OnToggle with this button; setting IsOn raises nothing.</summary>
public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn = true;
	public event Action<tk2dUIToggleButton> OnToggle;

	public void Click()
	{
		IsOn = !IsOn;
		OnToggle?.Invoke(this);
	}
}

public class tk2dUIToggleControl : tk2dUIToggleButton { }

public class tk2dUILayout : MonoBehaviour
{
	public Vector3 minBounds, maxBounds;
	public Vector3 GetMinBounds() { return minBounds; }
	public Vector3 GetMaxBounds() { return maxBounds; }
}

/// <summary>Value runs from 0 to 1 along ContentLength; Scroll drags it there and tells the target.</summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float VisibleAreaLength, ContentLength;
	public GameObject SendMessageTarget;
	public string SendMessageOnScrollMethodName = "";
	float value;

	public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }

	public void Scroll(float to)
	{
		Value = to;
		if (SendMessageTarget)
			SendMessageTarget.SendMessage(SendMessageOnScrollMethodName, this);
	}
}

/// <summary>Plays UI sounds through the AudioSource on its own object.</summary>
public class tk2dUIAudioManager : MonoBehaviour
{
	static tk2dUIAudioManager instance;

	public static tk2dUIAudioManager Instance {
		get {
			if (instance == null)
				instance = (tk2dUIAudioManager)FindObjectOfType(typeof(tk2dUIAudioManager));
			return instance;
		}
	}

	public void Play(AudioClip clip) { GetComponent<AudioSource>().PlayOneShot(clip); }
}
