using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LibraryTests : EngineTest
{
	[Fact]
	public void InterpolationCurvesPassThroughTheirEndsAndTheCommentedMidValues()
	{
		Vector3 a = Vector3.zero, b = Vector3.one, before = Vector3.one * -1, after = Vector3.one * 2;
		Assert.Equal(0.5f, Interpolation.Cosine(a, b, 0.5f).x, 4);
		// 0.1464 is (1 - cos(0.25π)) / 2.
		Assert.Equal(0.1464f, Interpolation.Cosine(a, b, 0.25f).x, 3);
		foreach (float mu in new float[] { 0, 1 })
		{
			Assert.Equal(mu, Interpolation.Cubic(before, a, b, after, mu).y, 4);
			Assert.Equal(mu, Interpolation.CatmullRom(before, a, b, after, mu).y, 4);
			Assert.Equal(mu, Interpolation.Hermite(before, a, b, after, mu).z, 4);
		}
		Assert.Equal(0.5f, Interpolation.CatmullRom(before, a, b, after, 0.5f).x, 4);
	}

	[Fact]
	public void TweenCurvesEaseFromStartToEndAndElasticOvershoots()
	{
		// 0.875 is 1 - 0.5³, and at t = 1 the curve reaches its end value of 3.
		Assert.Equal(0.875f, TweenUtils.CubicEaseOut(0, 1, 0.5f), 4);
		Assert.Equal(3f, TweenUtils.CubicEaseOut(1, 3, 1), 4);
		// 0.0625 is 4 × 0.25³, and 0.9375 is its mirror, 1 - 4 × 0.25³.
		Assert.Equal(0.0625f, TweenUtils.CubicEaseInOut(0, 1, 0.25f), 4);
		Assert.Equal(0.9375f, TweenUtils.CubicEaseInOut(0, 1, 0.75f), 4);
		Assert.Equal(0f, TweenUtils.Elastic(0, 1, 0, 2));
		Assert.Equal(1.25f, TweenUtils.Elastic(0, 1, 0.2f, 2), 4);
		Assert.Equal(1f, TweenUtils.Elastic(0, 1, 2, 2));
	}

	[Fact]
	public void Md5SumGivesTheKnownDigest()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
	}

	[Fact]
	public void FloatHistoryRollsItsWindowAndClearZeroes()
	{
		FloatHistory h = new FloatHistory(3);
		// Four adds into a window of three push out the 9, which leaves 1, 2 and 3 with an average
		// of 2.
		foreach (float f in new float[] { 9, 1, 2, 3 }) h.Add(f);
		Assert.True(h.isFull);
		Assert.Equal(new[] { 1f, 2f, 3f }, h.history);
		Assert.Equal(2f, h.average);
		Assert.Equal(1f, h.min);
		Assert.Equal(3f, h.max);
		h.Clear();
		Assert.Equal(0f, h.min + h.max + h.average);
	}

	[Fact]
	public void NewUserQueuesOnlyTheGivenFieldsUnderTheirServerNames()
	{
		GA_User user = new GA_User();
		// Female becomes 'F' and 3 becomes the string "3", while the nulls and the 0 in second
		// place are left out, so the table holds five entries.
		user.NewUser(GA_User.Gender.Female, 0, 3, null, "droid", null, null, null, "4.4", null, "ad");
		Hashtable sent = Assert.Single(GA_Queue.Items).values;
		Assert.Equal(5, sent.Count);
		Assert.Equal('F', sent["gender"]);
		Assert.Equal("3", sent["friend_count"]);
		Assert.Equal("droid", sent["android_id"]);
		Assert.Equal("4.4", sent["os_version"]);
		Assert.Equal("ad", sent["android_ad_id"]);
		Assert.Equal(GA_Submit.CategoryType.GA_User, GA_Queue.Items[0].category);

		// Unknown gender with nothing else queues no item, so the earlier item stays the only one.
		user.NewUser(GA_User.Gender.Unknown, null, null);
		Assert.Single(GA_Queue.Items);
	}

	[Fact]
	public void ImageNoRaycastIsNeverARaycastTarget()
	{
		Image image = Make<ImageNoRaycast>();
		Assert.False(image.IsRaycastLocationValid(new Vector2(1, 1), null));
	}

	[Fact]
	public void HideIfNegativeSizeHidesWhileWidthOrHeightIsNegative()
	{
		// Image is added first, so the object has the Graphic whose enabled flag the test reads.
		HideIfNegativeSize hider = Make<HideIfNegativeSize>(typeof(Image));
		RectTransform r = (RectTransform)hider.transform;
		Graphic g = hider.GetComponent<Graphic>();
		r.sizeDelta = new Vector2(10, -1);
		Frames(0.1f);
		Assert.False(g.enabled);
		r.sizeDelta = new Vector2(10, 1);
		Frames(0.1f);
		Assert.True(g.enabled);
	}

	[Fact]
	public void FpsCounterShowsTheAverageRateInItsColour()
	{
		FPSCounter counter = Make<FPSCounter>(typeof(Text));
		Text text = counter.GetComponent<Text>();
		Frames(0.6f);
		Assert.Equal("60.00 FPS", text.text);
		Assert.Equal(Color.green, text.color);
		// Thirty steps of 0.05 s are 1.5 s at 20 frames a second, and the counter shows that rate
		// in yellow.
		for (int i = 0; i < 30; i++) Engine.Step(0.05f);
		Assert.Equal("20.00 FPS", text.text);
		Assert.Equal(Color.yellow, text.color);
	}
}
