namespace Spine {
	public class Animation {
		internal ExposedList<Timeline> timelines;
		internal float duration;
		internal string name;

		public Animation (string name, ExposedList<Timeline> timelines, float duration) {
			// Name and timelines must be non-null. Duration is stored unchecked.
			if (name == null) throw new System.ArgumentNullException("name cannot be null.");
			if (timelines == null) throw new System.ArgumentNullException("timelines cannot be null.");
			this.name = name;
			this.timelines = timelines;
			this.duration = duration;
		}

		/// <summary>The name of the animation.</summary>
		public string Name { get { return name; } }

		public ExposedList<Timeline> Timelines { get { return timelines; } set { timelines = value; } }

		/// <summary>The duration of the animation in seconds,
		/// which is the highest time of all keys in the timeline.</summary>
		public float Duration { get { return duration; } set { duration = value; } }

		/// <summary>Poses the skeleton at the specified time for this animation.</summary>
		/// <param name="lastTime">The last time the animation was applied.</param>
		/// <param name="events">Any triggered events are added.</param>
		public void Apply (Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events) {
			if (skeleton == null) throw new System.ArgumentNullException("skeleton cannot be null.");

			// Wraps both times into one loop. With duration 2, time 5.5 becomes 1.5 and lastTime
			// 4.8 becomes 0.8. Zero is skipped since float % 0 gives NaN.
			if (loop && duration != 0) {
				time %= duration;
				lastTime %= duration;
			}

			ExposedList<Timeline> timelines = this.timelines;
			// Alpha 1 applies the pose fully, while Mix passes its own alpha through.
			for (int i = 0, n = timelines.Count; i < n; i++)
				timelines.Items[i].Apply(skeleton, lastTime, time, events, 1);
		}

		public void Mix (Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events, float alpha) {
			if (skeleton == null) throw new System.ArgumentNullException("skeleton cannot be null.");

			if (loop && duration != 0) {
				time %= duration;
				lastTime %= duration;
			}

			ExposedList<Timeline> timelines = this.timelines;
			for (int i = 0, n = timelines.Count; i < n; i++)
				timelines.Items[i].Apply(skeleton, lastTime, time, events, alpha);
		}

		/// <summary>Returns the index of the first value greater than the target.</summary>
		internal static int binarySearch (float[] values, float target, int step) {
			// Values hold frames of step floats, time first, and at least two frames are needed.
			// Frame 0 is never returned, and past the last time the last frame is returned. With
			// step 2, times 0, 1, 2 and target 1.5, it returns 4.
			int low = 0;
			int high = values.Length / step - 2;
			if (high == 0) return step;
			int current = (int)((uint)high >> 1);
			while (true) {
				if (values[(current + 1) * step] <= target)
					low = current + 1;
				else
					high = current;
				if (low == high) return (low + 1) * step;
				current = (int)((uint)(low + high) >> 1);
			}
		}

		/// <summary>Returns the index of the first value greater than the target.</summary>
		internal static int binarySearch (float[] values, float target) {
			// Same search with one value per frame.
			int low = 0;
			int high = values.Length - 2;
			if (high == 0) return 1;
			int current = (int)((uint)high >> 1);
			while (true) {
				if (values[(current + 1)] <= target)
					low = current + 1;
				else
					high = current;
				if (low == high) return (low + 1);
				current = (int)((uint)(low + high) >> 1);
			}
		}

		internal static int linearSearch (float[] values, float target, int step) {
			// Unlike binarySearch, this can return frame 0. It returns -1 when no time exceeds the
			// target.
			for (int i = 0, last = values.Length - step; i <= last; i += step)
				if (values[i] > target) return i;
			return -1;
		}
	}
}
