// The cutscenes, in the scenes that the start builds, each speech four lines long.
using UnityEngine;
using Xunit;

public class CutsceneTests
{
	/// <summary>
	/// The engine clock is static and never reset between tests, so every wait is measured from the
	/// time the scene was loaded.
	/// </summary>
	float start;

	T Load<T>(string scene) where T : MonoBehaviour
	{
		// Destroys whatever the previous test left behind before the new scene is built.
		Application.LoadLevel(scene);
		start = Time.time;
		return (T)Scenes.Build(scene);
	}

	// Steps until the scene has run this many seconds.
	void Until(float seconds)
	{
		// 1/64 is exact in binary, so the clock adds up without rounding and half-second marks
		// such as start + 1.5 fall exactly on a step.
		while (Time.time < start + seconds)
			Engine.Step(1 / 64f);
	}

	[Fact]
	public void Story1TellsFourSpeechesThenStartsTheLevel()
	{
		Story1 story = Load<Story1>("Story1");
		Until(1.5f);
		Assert.True(story.gingerman_happy.enabled);
		Assert.False(story.speechbubble.enabled);
		Until(2.5f);
		Assert.True(story.speechbubble.enabled && story.text.enabled);
		Until(9.5f);
		// Every shown line is preceded by a newline, so four lines give four "\n" separators.
		Assert.Equal("\nspeech1 line 1\nspeech1 line 2\nspeech1 line 3\nspeech1 line 4", story.text.text);
		Until(13.5f);
		Transform gum = story.unicorn_gum.transform;
		Assert.True(story.gingerman_shocked.enabled && story.unicorn_gum.enabled);
		Assert.Equal("\nspeech2 line 1", story.text.text);
		Assert.True(gum.position.x > 900 && gum.position.y < 400 && gum.localScale.x > 1);
		Until(19.5f);
		Assert.Equal("\nspeech2 line 4", story.text.text);
		Until(23.5f);
		Assert.True(story.background_blue.enabled && story.star.enabled);
		// By this time the gum has moved from (900, 400) to exactly (1041, 259).
		Assert.Equal(new Vector3(1041, 259, 0), gum.position);
		Until(33.5f);
		Assert.True(story.spaceship_gum.enabled);
		Assert.False(story.spaceship.enabled || story.star.enabled);
		Until(38.5f);
		Assert.Null(GameObject.Find("los"));
		Until(39.5f);
		Assert.False(story.spaceship_gum.enabled || story.text.enabled || story.speechbubble.enabled);
		Assert.NotNull(GameObject.Find("los"));
	}

	[Fact]
	public void Story2MovesTheUmbrellaThenStartsTheLevel()
	{
		Story2 story = Load<Story2>("Story2");
		Until(2.5f);
		Assert.Equal("\nspeech1 line 1", story.text.text);
		Until(8.5f);
		Assert.Equal("\nspeech1 line 4", story.text.text);
		Until(11.5f);
		Assert.True(story.umbrella.enabled && story.gingerman_shocked.enabled);
		Assert.Equal("\nspeech2 line 1", story.text.text);
		Until(20.5f);
		Assert.True(story.weapon.enabled && story.star.enabled);
		Assert.Equal(1001, story.umbrella.transform.position.x);
		// Expected within two decimal places, since 101 × 0.2 is not exact in float.
		Assert.Equal(400 + 101 * 0.2f, story.umbrella.transform.position.y, 2);
		Until(26.5f);
		Assert.False(story.umbrella.enabled || story.weapon.enabled || story.star.enabled || story.text.enabled || story.speechbubble.enabled);
		Assert.NotNull(GameObject.Find("los"));
	}

	[Fact]
	public void Story3DropsTheIceCreamThenStartsTheLevel()
	{
		Story3 story = Load<Story3>("Story3");
		Until(11.5f);
		Assert.True(story.gingerman_shocked.enabled && story.background.enabled);
		Assert.False(story.background_blue.enabled);
		Until(20.5f);
		Assert.True(story.icecream.enabled);
		Assert.True(story.icecream.transform.position.y < 400);
		Until(28.5f);
		Assert.Null(GameObject.Find("los"));
		Until(29.5f);
		float fallen = story.icecream.transform.position.y;
		Assert.False(story.icecream.enabled || story.text.enabled || story.speechbubble.enabled);
		Assert.True(story.background_blue.enabled);
		Assert.NotNull(GameObject.Find("los"));
		Until(30.5f);
		Assert.Equal(fallen, story.icecream.transform.position.y);
	}

	[Fact]
	public void StartFinalShowsOneLineAtATimeThenStartsTheLevel()
	{
		Start_Final intro = Load<Start_Final>("Start_Final");
		Until(2.5f);
		Assert.True(intro.speechbubble.enabled && intro.text.enabled);
		Until(4.5f);
		Assert.Equal("\n\nspeech line 1", intro.text.text);
		Until(10.5f);
		Assert.Equal("\n\nspeech line 4", intro.text.text);
		Until(12.5f);
		Assert.Null(GameObject.Find("los"));
		Until(13.5f);
		Assert.False(intro.background.enabled || intro.text.enabled || intro.speechbubble.enabled);
		Assert.NotNull(GameObject.Find("los"));
	}

	[Fact]
	public void StartMinibossStartsTheLevelAfterTwoSeconds()
	{
		Load<Start_miniboss>("Start_Miniboss");
		Until(1.9f);
		// Until 2.1 stops on the first step at or past that time, which is shortly after the
		// two-second mark.
		Assert.Null(GameObject.Find("los"));
		Until(2.1f);
		Assert.NotNull(GameObject.Find("los"));
	}

	[Fact]
	public void BubblePagesThreeLinesAndTheNextSpeechStartsAtItsFirst()
	{
		Story3 story = Load<Story3>("Story3");
		// Replacing the speech works here because no Step has run yet, so Start has not read the
		// array.
		story.speech1 = new[] { "a", "b", "c", "d", "e", "f", "g" };
		Until(6.5f);
		// Seven lines are paged three at a time: a–c, then d shown alone, then d–f, then g alone.
		// Each page's first line appears before the rest.
		Assert.Equal("\na\nb\nc", story.text.text);
		Until(8.5f);
		Assert.Equal("\nd", story.text.text);
		Until(12.5f);
		Assert.Equal("\nd\ne\nf", story.text.text);
		Until(14.5f);
		Assert.Equal("\ng", story.text.text);
		Until(17.5f);
		// The next speech starts again at its own first line rather than continuing the last page.
		Assert.Equal("\nspeech2 line 1", story.text.text);
	}
}
