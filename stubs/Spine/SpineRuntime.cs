// Stand-in for the Spine runtime types that src/Spine/Animation.cs uses: only what it calls, written from that file.
using System;

namespace Spine {
	/// <summary>A growable list whose backing array is open: Items[0..Count) are the elements.</summary>
	public class ExposedList<T> {
		public T[] Items = new T[4];
		public int Count;

		public void Add(T item) {
			if (Count == Items.Length) Array.Resize(ref Items, Count * 2);
			Items[Count++] = item;
		}
	}

	/// <summary>Poses a skeleton at a time; Animation calls every timeline with its alpha (1 for Apply).</summary>
	public interface Timeline {
		void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
	}

	/// <summary>The posed skeleton; Animation only passes it on to its timelines.</summary>
	public class Skeleton {
	}

	/// <summary>An event a timeline fires; Animation only passes the list on.</summary>
	public class Event {
	}
}
