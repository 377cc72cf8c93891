namespace Utils.FastGraphs
{
	/// <summary>
	/// Represents histogram calculation logics.
	/// </summary>
	public class HistogramHelper
	{
		private int minVal;
		private int maxVal;
		private int[] hStore;
		private int countCore = 1;

		/// <summary>
		/// Constructor, initializes all properties using specified arguments.
		/// </summary>
		/// <param name="count"></param>
		/// <param name="max"></param>
		/// <param name="min"></param>
		public HistogramHelper(int count, int max, int min)
		{
			hStore = new int[count+10];
			countCore = count;
			minVal = min;
			maxVal = max;
		}

		/// <summary>
		/// Calculated histogram.
		/// </summary>
		public int[] Histogram
		{
			get { return hStore; }
		}

		/// <summary>
		/// Adds the new value to the histagram.
		/// </summary>
		/// <param name="newValue"></param>
		public void Add(int newValue)
		{
			// Bins are (max - min) / count wide. With min 0, max 100 and 10 bins, 35 goes to bin 3
			// and 100 is clamped to bin 9. max - min must be at least count, otherwise the width
			// is 0 and the division throws.
			int inc = (maxVal - minVal) / countCore;
			int gradient = newValue - minVal;
			if (gradient <= 0)
				gradient = 0;
			int p = gradient / inc;
			if (p > countCore - 1)
				p = countCore - 1;
			hStore[p]++;
		}
	}
}
