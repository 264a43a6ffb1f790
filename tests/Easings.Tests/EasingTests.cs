/*
 * Checks the easing families against their closed-form values and checks the easing manager's
 * stepping loop. A theory creates each family from its type and compares EaseIn at the start, end
 * and midpoint of the duration. The manager test starts the UI thread host, runs a cubic ease-in
 * and waits for the finish callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norlarix.EasingLib;
using Xunit;

namespace Easings.Tests
{
	public class EasingTests
	{
		const double B = 10, C = 40, D = 2;

		// each family's ease-in at t = d/2, as a share of the change, from its equation with u = t/d = 0.5
		public static TheoryData<Type, double> EaseInMidpoints => new TheoryData<Type, double>
		{
			{ typeof(Back), 0.25 * (2.70158 * 0.5 - 1.70158) },
			{ typeof(Bounce), 1 - (7.5625 * Math.Pow(0.5 - 1.5 / 2.75, 2) + 0.75) },
			{ typeof(Circ), 1 - Math.Sqrt(1 - 0.25) },
			{ typeof(Cubic), 0.125 },
			{ typeof(Elastic), -(Math.Pow(2, -5) * Math.Sin((-0.5 - 0.075) * 2 * Math.PI / 0.3)) },
			{ typeof(Expo), Math.Pow(2, -5) },
			{ typeof(Linear), 0.5 },
			{ typeof(Quad), 0.25 },
			{ typeof(Quart), 0.0625 },
			{ typeof(Quint), 0.03125 },
			{ typeof(Sine), 1 - Math.Cos(Math.PI / 4) },
		};

		[Theory]
		[MemberData(nameof(EaseInMidpoints))]
		public void EaseInStartsAtBeginEndsAtBeginPlusChange(Type family, double midShare)
		{
			// Created through Activator with a using declaration, so each family needs a public
			// parameterless constructor and is disposed after the checks.
			using var easing = (IEasing)Activator.CreateInstance(family);
			Assert.Equal(B, easing.EaseIn(0, B, C, D), 9);
			Assert.Equal(B + C, easing.EaseIn(D, B, C, D), 9);
			// Example: Cubic has a midpoint share of 0.125, so EaseIn(1, 10, 40, 2) must equal 10
			// + 40 × 0.125 = 15 to nine decimals.
			Assert.Equal(B + C * midShare, easing.EaseIn(D / 2, B, C, D), 9);
		}

		[Fact]
		public async Task EasingManagerStepsToTheEndValueAndCallsBack()
		{
			Android.Host.UiThread.Start();
			var values = new List<double>();
			double started = double.NaN;
			var finished = new TaskCompletionSource<double>();
			// The three callbacks record each stepped value, keep the start value and complete the
			// task with the end value.
			var manager = new EasingManager(new EasingManager.EasingCallback((v, old) => values.Add(v), v => started = v, v => finished.TrySetResult(v)));

			// Eases from 5 to 105 over 120. The test expects the start reported as 5, a last value
			// of 105 and a non-decreasing series.
			manager.Start(Java.Lang.Class.FromType(typeof(Cubic)), EasingManager.EaseType.EaseIn, 5, 105, 120);

			// The five-second limit fails the test instead of hanging if the finish callback never
			// fires.
			Assert.Equal(105, await finished.Task.WaitAsync(TimeSpan.FromSeconds(5)));
			Assert.Equal(5, started);
			Assert.True(values.Count > 1);
			Assert.Equal(105, values[^1]);
			for (int i = 1; i < values.Count; i++) Assert.True(values[i] >= values[i - 1]);
		}
	}
}
