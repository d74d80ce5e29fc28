/*
 * Tests the effect and UI scripts on bare objects built in code, with no scene loaded. Each test
 * adds the script and whatever it acts on, advances frames, and checks the result. Receiver counts
 * a message sent to it, and SpeedProbe records the rate passed to an NcEffectBehaviour. Near
 * compares Euler angles to within 0.01.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The effect and UI parts, each on an object of its own.
/// </summary>
public class PartTests : GameTest
{
	class Receiver : MonoBehaviour
	{
		public int Count;
		void Ping() { Count++; }
	}

	class SpeedProbe : NcEffectBehaviour
	{
		public float Rate;
		public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { Rate = fSpeedRate; }
	}

	[Fact]
	public void BillboardTurnsToTheCamera()
	{
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		camera.transform.rotation = Quaternion.Euler(20, 30, 0);
		Billboard full = new GameObject("Full").AddComponent<Billboard>();
		Billboard notZ = new GameObject("NotZ").AddComponent<Billboard>();
		full.TargetCamera = notZ.TargetCamera = camera;
		notZ.IsNotZ = true;
		notZ.transform.rotation = Quaternion.Euler(0, 0, 45);
		Step();
		// The plain billboard copies the camera's rotation of 20, 30, 0. With IsNotZ set, it takes
		// x 20 and y 30 from the camera but keeps its own z of 45.
		Vector3 a = full.transform.rotation.eulerAngles, b = notZ.transform.rotation.eulerAngles;
		Assert.Equal(new[] { 20f, 30f, 0f }, new[] { a.x, a.y, a.z }, new Near());
		Assert.Equal(new[] { 20f, 30f, 45f }, new[] { b.x, b.y, b.z }, new Near());
	}

	[Fact]
	public void AnimeteAlphaAppliesItsAlphaToTheSpriteOrDestroysItself()
	{
		GameObject sprite = new GameObject("Sprite");
		sprite.AddComponent<exSprite>().color = new Color(0.2f, 0.4f, 0.6f, 1f);
		sprite.AddComponent<EX2D_AnimeteAlpha>().m_Alpha = 0.25f;
		GameObject border = new GameObject("Border");
		border.AddComponent<exSpriteBorder>();
		border.AddComponent<EX2D_AnimeteAlpha>().m_Alpha = 0.5f;
		GameObject none = new GameObject("None");
		none.AddComponent<EX2D_AnimeteAlpha>();
		Step();
		Color c = sprite.GetComponent<exSprite>().color;
		Assert.Equal(new[] { 0.2f, 0.4f, 0.6f, 0.25f }, new[] { c.r, c.g, c.b, c.a });
		Assert.Equal(0.5f, border.GetComponent<exSpriteBorder>().color.a);
		// One Step changes only the alpha of a sprite or border. It removes the script from an
		// object that has neither.
		Assert.Null(none.GetComponent<EX2D_AnimeteAlpha>());
	}

	[Fact]
	public void AnimatedMessageSendsItsMethodOnTheAnimationEvent()
	{
		Receiver receiver = new GameObject("Target").AddComponent<Receiver>();
		GameObject sender = new GameObject("Sender");
		AnimationClip clip = new AnimationClip { length = 1f };
		clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "CallSendMessage" });
		sender.AddComponent<Animation>().AddClip(clip, "Appear");
		AnimatedMessage message = sender.AddComponent<AnimatedMessage>();
		message.m_TargetObject = receiver.gameObject;
		message.m_TargetMethod = "Ping";
		sender.animation.Play();
		// The event sits at 0.5 s of a 1 s clip, so it has not fired after 0.4 s and has fired
		// exactly once after 0.6 s.
		Wait(0.4f);
		Assert.Equal(0, receiver.Count);
		Wait(0.2f);
		Assert.Equal(1, receiver.Count);
	}

	[Fact]
	public void DetachObjectPassesSpeedToItsLinkAndDontActiveDestroysItsObject()
	{
		GameObject parent = new GameObject("Effect");
		SpeedProbe probe = new GameObject("Link").AddComponent<SpeedProbe>();
		NcDetachObject.Create(parent, probe.gameObject);
		NcEffectBehaviour.AdjustSpeedRuntime(parent, 2f);
		Assert.Equal(2f, probe.Rate);

		GameObject hidden = new GameObject("Hidden");
		hidden.AddComponent<NcDontActive>();
		// The stub's == treats a destroyed object as null, so this shows that adding NcDontActive
		// destroyed its object.
		Assert.True(hidden == null);
	}

	class Near : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.01f; }
		/// <summary>
		/// A constant hash keeps values that compare equal within the tolerance hashing alike,
		/// which tolerance-based equality requires.
		/// </summary>
		public int GetHashCode(float f) { return 0; }
	}
}
