/*
 * Runs one timed tween per component. Each static method adds a new TransformService to the
 * target's GameObject, sets the kind of change, target, duration and optional callback, and Update
 * then applies the change every frame. Move, zoom, shake, fade and colour changes lerp from the
 * current value toward the target by the elapsed fraction, which gives an ease-out curve. Delay
 * changes nothing and only waits. At the end the callback gets true, a shake starts a Move back to
 * its start position, and the component removes itself.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TransformService : MonoBehaviour {

	/// <summary>
	/// The transform whose local position or scale changes; fades and colour changes use the
	/// renderer fields instead.
	/// </summary>
	private Transform t;
	private SpriteRenderer spriteRenderer;
	private ParticleSystem particleSystem;
	private Image image;
	private Text text;
	/// <summary>
	/// Target colour for COLOR. Each overload sets only one renderer field, and Fade and
	/// ChangeColor act on the first one that is set.
	/// </summary>
	private Color color;

	//scaling
	private Vector3 localScale;

	//moving
	private Vector3 position;
	/// <summary>
	/// Position captured when a shake starts. Its z is held while shaking, and the shake ends by
	/// moving back to it.
	/// </summary>
	private Vector3 originalPosition;

	//fading
	private float alpha;

	//shaking
	private float duration;
	/// <summary>
	/// Random offset into the noise, between -1000 and 1000, so shakes started together follow
	/// different paths.
	/// </summary>
	private float randomStart;
	private float magnitude;
	private float shakingSpeed;
	/// <summary>
	/// Elapsed fraction of the duration, running from 0 up to at least 1 and used as the lerp
	/// factor.
	/// </summary>
	private float deltaTime = 0.0f;

	//callback
	private Action<bool> isDone;

	private enum TRANSFORMS
	{
		MOVE,
		FADE,
		ZOOM,
		COLOR,
		SHAKE,
		DELAY
	}
	/// <summary>
	/// Set by the static method that created this component and read by Run.
	/// </summary>
	private TRANSFORMS CURRENT_TRANSFORM;

	/// <summary>
	/// deltaTime grows by frame time over duration and the tween ends at 1, so it lasts the given
	/// duration; duration 2 ends after about 2 seconds. A duration of 0 makes the step infinite,
	/// and because Lerp clamps, the target is reached in one frame.
	/// </summary>
	void Update() {
		if (deltaTime < 1f) {
			deltaTime += (Time.deltaTime / duration);
			// Run sees the increased fraction. On the last frame it may exceed 1, and Lerp's clamp
			// then lands exactly on the target.
			Run ();
		} else {
			// The callback runs before the component destroys itself.
			deltaTime = 0.0f;
			if (isDone != null) {
				isDone (true);
			}
			if (CURRENT_TRANSFORM == TRANSFORMS.SHAKE) {
				// A shake ends near zero x and y, so a separate Move component carries the object
				// back to originalPosition over the same duration.
				Move (t, originalPosition, duration);
			}
			// Destroy(this) removes only this component, not the GameObject.
			Destroy (this);
		}
	}

	void Run() {
		switch (CURRENT_TRANSFORM) {
		case TRANSFORMS.MOVE:
			Move ();
			break;

		case TRANSFORMS.ZOOM:
			Zoom ();
			break;

		case TRANSFORMS.COLOR:
			ChangeColor ();
			break;

		case TRANSFORMS.SHAKE:
			Shake ();
			break;

		case TRANSFORMS.FADE:
			Fade ();
			break;

		// DELAY lands here: nothing changes, and Update only counts time until the callback.
		default:
			break;
		}
	}

	void Move() {
		t.localPosition = Vector3.Lerp (t.localPosition, position, deltaTime);
	}

	void Fade() {
		if (spriteRenderer) {
			// Only alpha is lerped; red, green and blue are kept from the current colour.
			spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Lerp (spriteRenderer.color.a, alpha, deltaTime));
		} else if (particleSystem) {
			particleSystem.startColor = new Color (particleSystem.startColor.r, 
				particleSystem.startColor.g, particleSystem.startColor.b,
				Mathf.Lerp (particleSystem.startColor.a, alpha, deltaTime));
		} else if (text) {
			text.color = new Color (text.color.r, 
				text.color.g, text.color.b,
				Mathf.Lerp (text.color.a, alpha, deltaTime));
		} else if (image) {
			image.color = new Color (image.color.r, 
				image.color.g, image.color.b,
				Mathf.Lerp (image.color.a, alpha, deltaTime));
		}
		
	}

	void Zoom() {
		t.localScale = Vector3.Lerp (t.localScale, localScale, deltaTime);
	}

	void ChangeColor() {
		if (spriteRenderer) {
			spriteRenderer.color = Color.Lerp (spriteRenderer.color, color, deltaTime);
		} else if (particleSystem) {
			particleSystem.startColor = Color.Lerp (particleSystem.startColor, color, deltaTime);
		} else if (text) {
			text.color = Color.Lerp (text.color, color, deltaTime);
		} else if (image) {
			image.color = Color.Lerp (image.color, color, deltaTime);
		}
	}

	void Shake() {
		float percentComplete = deltaTime;
		// Damper stays at 1 for the first half, then falls linearly: it is 0.5 at 0.75 and 0 at 1.
		float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

		// This local alpha hides the fade field and walks along the noise from randomStart at
		// shakingSpeed.
		float alpha =  randomStart + shakingSpeed * percentComplete;
		// Doubling and subtracting 1 maps a 0..1 value to -1..1. Sampling along different axes
		// gives x and y separate paths.
		float x = Util.Noise.GetNoise(alpha, 0, 0) * 2.0f - 1.0f;
		float y = Util.Noise.GetNoise(0, alpha, 0) * 2.0f - 1.0f;

		x *= magnitude * damper;
		y *= magnitude * damper;

		t.localPosition = Vector3.Lerp (t.localPosition, new Vector3(x, y, originalPosition.z), deltaTime);

	}

	public static void Move(Transform t, Vector3 position, float duration, Action<bool> isDone=null) {
		// Each call adds a new component, so a running tween on the same object is not replaced.
		TransformService ts = t.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.MOVE;
		ts.t = t;
		ts.position = position;
		ts.duration = duration;
		ts.isDone = isDone;
	}

	public static void Shake(Transform t, float duration, float magnitude, float shakingSpeed, Action<bool> isDone=null) {
		TransformService ts = t.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.SHAKE;
		ts.t = t;
		ts.magnitude = magnitude;
		ts.shakingSpeed = shakingSpeed;
		// Captured at call time, before any shaking moves the transform.
		ts.originalPosition = t.localPosition;
		ts.randomStart = UnityEngine.Random.Range(-1000.0f, 1000.0f);
		ts.duration = duration;
		ts.isDone = isDone;

	}

	public static void Zoom(Transform t, Vector3 size, float duration, Action<bool> isDone=null) {
		TransformService ts = t.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.ZOOM;
		ts.t = t;
		ts.localScale = size;
		ts.duration = duration;
		ts.isDone = isDone;
	}

	public static void Fade(SpriteRenderer spriteRenderer, float alpha, float duration, Action<bool> isDone=null) {
		TransformService ts = spriteRenderer.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.FADE;
		ts.spriteRenderer = spriteRenderer;
		ts.alpha = alpha;
		ts.duration = duration;
		ts.isDone = isDone;
	}

	public static void Fade(ParticleSystem particleSystem, float alpha, float duration, Action<bool> isDone=null) {
		TransformService ts = particleSystem.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.FADE;
		ts.particleSystem = particleSystem;
		ts.alpha = alpha;
		ts.duration = duration;
		ts.isDone = isDone;
	}

	public static void Fade(Image image, float alpha, float duration, Action<bool> isDone=null) {
		TransformService ts = image.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.FADE;
		ts.image = image;
		ts.alpha = alpha;
		ts.duration = duration;
		ts.isDone = isDone;
	}

	public static void Fade(Text text, float alpha, float duration, Action<bool> isDone=null) {
		TransformService ts = text.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.FADE;
		ts.text = text;
		ts.alpha = alpha;
		ts.duration = duration;
		ts.isDone = isDone;
	}


	public static void ChangeColor(SpriteRenderer spriteRenderer, Color color, float duration, Action<bool> isDone=null) {
		TransformService ts = spriteRenderer.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
		ts.spriteRenderer = spriteRenderer;
		ts.color = color;
		ts.duration = duration;
		ts.isDone = isDone;
	}

	public static void ChangeColor(ParticleSystem particleSystem, Color color, float duration, Action<bool> isDone=null) {
		TransformService ts = particleSystem.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
		ts.particleSystem = particleSystem;
		ts.color = color;
		ts.duration = duration;
		ts.isDone = isDone;
	}

	public static void ChangeColor(Image image, Color color, float duration, Action<bool> isDone=null) {
		TransformService ts = image.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
		ts.image = image;
		ts.color = color;
		ts.duration = duration;
		ts.isDone = isDone;
	}

	public static void ChangeColor(Text text, Color color, float duration, Action<bool> isDone=null) {
		TransformService ts = text.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
		ts.text = text;
		ts.color = color;
		ts.duration = duration;
		ts.isDone = isDone;
	}

	//extension
	public static void Delay(MonoBehaviour monoBehaviour, float duration, Action<bool> isDone = null) {
		// No target is set, so only the duration and callback matter, giving a timer on the given
		// behaviour's GameObject.
		TransformService ts = monoBehaviour.gameObject.AddComponent<TransformService> ();
		ts.CURRENT_TRANSFORM = TRANSFORMS.DELAY;
		ts.duration = duration;
		ts.isDone = isDone;
	}

}
