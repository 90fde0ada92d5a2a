/*
 * Sets up each test: every constructor clears the shared engine and analytics queue, and the
 * helpers advance frames and build components.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine's state is static: each test starts from a cleared stand-in.</summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Engine.Reset();
		GA_Queue.Items.Clear();
	}

	protected static void Frames(float seconds, Action each = null)
	{
		// A span of 0.1 s gives six steps of 1/60 s, and each step runs after the callback.
		for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--)
		{
			if (each != null) each();
			Engine.Step(1f / 60f);
		}
	}

	protected static T Make<T>(params Type[] more) where T : Component
	{
		GameObject g = new GameObject("test", typeof(RectTransform));
		g.SetActive(false);
		foreach (Type t in more) g.AddComponent(t);
		T c = g.AddComponent<T>();
		g.SetActive(true);
		return c;
	}
}
