/*
 * Scripts simulated touch input and frame timing through Host, then checks which messages a
 * Recorder collected in r.calls from solriniaTouch and HUD2DOverlay. Each test builds its
 * components before feeding input.
 */
using UnityEngine;
using Xunit;

public class TouchTests : GameTest
{
	Recorder Receiver(solriniaTouch touch)
	{
		Recorder r = Build(() => new GameObject("Receiver").AddComponent<Recorder>());
		touch.receiverObjects.Add(r.gameObject);
		return r;
	}

	[Fact]
	public void AFingerPressedAndReleasedIsATap()
	{
		solriniaTouch touch = BuildTouch();
		Recorder r = Receiver(touch);
		Host.Press(new Vector2(100, 200));
		Host.Step();
		Host.Step();
		Host.Release();
		Host.Step();
		// The two held Steps give two On_TouchDown entries, and the release adds On_TouchUp and
		// then On_SimpleTap, so index 4 is the tap.
		Assert.Equal(new[] { "On_TouchStart", "On_TouchDown", "On_TouchDown", "On_TouchUp", "On_SimpleTap" }, r.calls);
		Assert.Equal(new Vector2(100, 200), r.positions[4]);
	}

	[Fact]
	public void ALongPressIsALongTapAndAMovedFingerASwipe()
	{
		solriniaTouch touch = BuildTouch();
		Recorder r = Receiver(touch);
		Host.Press(new Vector2(100, 200));
		// Holding for 1.5 seconds is expected to give exactly one On_LongTapStart and no simple
		// tap.
		Host.Run(1.5f);
		Host.Release();
		Host.Step();
		Assert.Single(r.calls, "On_LongTapStart");
		Assert.DoesNotContain("On_SimpleTap", r.calls);
		r.calls.Clear();
		Host.Press(new Vector2(100, 200));
		Host.Step();
		Host.Move(new Vector2(300, 200));
		Host.Step();
		Host.Release();
		Host.Step();
		Assert.Contains("On_Swipe", r.calls);
		Assert.DoesNotContain("On_SimpleTap", r.calls);
	}

	[Fact]
	public void NothingIsSentWhileDisabledButWaitForTouchStillEnds()
	{
		solriniaTouch touch = BuildTouch();
		Recorder r = Receiver(touch);
		touch.enable = false;
		r.StartCoroutine(r.WaitForTouch());
		// While enable is false, a second of frames records nothing, yet the tap below still ends
		// WaitForTouch.
		Host.Run(1f);
		Assert.Empty(r.calls);
		Host.Tap(new Vector2(10, 10));
		Assert.Equal(new[] { "Touched" }, r.calls);
	}
}

public class HudTests : GameTest
{
	[Fact]
	public void FadeRunsOverItsDurationAndCallsBackOnce()
	{
		HUD2DOverlay hud = BuildHud();
		Recorder r = Build(() => new GameObject("Receiver").AddComponent<Recorder>());
		hud.SetTextureColorTo(new Color(0, 0, 0, 0), true);
		hud.FadeTextureColorTo(new Color(0, 0, 0, 1), 1f, false, r, "Done");
		Host.Run(0.5f);
		// Halfway through the 1 second fade, alpha is near 0.5. After 1.1 seconds it is exactly 1
		// and Done has been sent once.
		Assert.InRange(hud.texture.color.a, 0.4f, 0.6f);
		Host.Run(0.6f);
		Assert.Equal(1f, hud.texture.color.a);
		Assert.Equal(new[] { "Done" }, r.calls);
		hud.FadeTextureColorTo(new Color(0, 0, 0, 0), 0.5f, false, null, null);
		Host.Run(1f);
		Assert.Equal(0f, hud.texture.color.a);
		// The second fade has a null target, so the count stays one.
		Assert.Single(r.calls);
	}

	[Fact]
	public void TypeDialogWaitsForATouchAtEachCaret()
	{
		HUD2DOverlay hud = BuildHud();
		BuildTouch();
		hud.enableTyping = true;
		hud.StartCoroutine(hud.TypeDialog("Hi^there"));
		Host.Run(1f);
		// Typing stops at the caret, and the caret is not shown in the text.
		Assert.Equal("Hi", hud.label.text);
		Host.Tap(new Vector2(5, 5));
		Host.Run(1f);
		Assert.Equal("Hithere", hud.label.text);
	}
}
