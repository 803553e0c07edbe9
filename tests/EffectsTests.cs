using Spine;
using Xunit;

namespace Tests {

	public class EffectsTests : GameTest {

		class RecordingTimeline : Timeline {
			public float lastTime, time;
			public void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha) {
				this.lastTime = lastTime;
				this.time = time;
			}
		}

		[Fact]
		public void SpineAnimationAppliedPastItsDurationLoops() {
			var timeline = new RecordingTimeline();
			var timelines = new ExposedList<Timeline>();
			timelines.Add(timeline);
			var animation = new Animation("walk", timelines, 2f);

			animation.Apply(new Skeleton(), 4.8f, 5.5f, true, null);
			Assert.Equal(1.5f, timeline.time, 3);
			Assert.Equal(0.8f, timeline.lastTime, 3);

			animation.Apply(new Skeleton(), 4.8f, 5.5f, false, null);
			Assert.Equal(5.5f, timeline.time, 3);
		}
	}
}
