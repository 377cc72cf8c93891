/*
 * Describes a segment between two points for the tracer, with value equality on both endpoints and
 * a shared sentinel instance standing for an invalid position.
 */
namespace Utils.Tracer
{
	using System;
	using System.Drawing;
	
	/// <summary>
	/// Tracer用邊界資訊
	/// </summary>
	public class BorderInfo
	{
		/// <summary>
		/// Illegal returns this same instance each time, so P1/P2 setters called on it affect every
		/// holder.
		/// </summary>
		internal static BorderInfo illegal =
			new BorderInfo(new Point(-1, -1), new Point (-1, -1));
		internal Point p1;
		internal Point p2;

		/// <summary>
		/// 初期化
		/// </summary>
		public BorderInfo()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="p1">偵錯起點</param>
		/// <param name="p2">偵錯終點</param>
		public BorderInfo(
			Point p1,
			Point p2)
		{
			this.p1 = p1;
			this.p2 = p2;
		}

		/// <summary>
		/// 無效位置表示
		/// </summary>
		public static BorderInfo Illegal
		{
			get { return illegal; }
		}

		/// <summary>
		/// P1和P2相連，返回LayoutType表示橫向/縱向
		/// </summary>
		public LayoutType LayoutType
		{
			get
			{
				// Only equal Y counts as horizontal: (0,0)-(3,0) is Horizontal, while (0,0)-(0,3)
				// and a diagonal like (0,0)-(3,2) are both Vertical.
				if (p1.Y == p2.Y)
				{
					return LayoutType.Horizontal;
				}
				else
				{
					return LayoutType.Vertical;
				}
			}
		}

		/// <summary>
		/// 取得/變更位置1
		/// </summary>
		public Point P1
		{
			get { return p1; }
			set { p1 = value; }
		}

		/// <summary>
		/// 取得/變更位置2
		/// </summary>
		public Point P2
		{
			get { return p2; }
			set { p2 = value; }
		}

		/// <summary>
		/// 比較
		/// </summary>
		/// <param name="b1">比較對象1</param>
		/// <param name="b2">比較對象2</param>
		/// <returns>同一表示true</returns>
		public static bool Equals(BorderInfo b1, BorderInfo b2)
		{
			// Endpoints are compared in order, so (a,b) and (b,a) are unequal, and both arguments
			// must be non-null.
			return
				b1.p1.Equals (b2.p1) &&
				b1.p2.Equals (b2.p2);
		}

		public override bool Equals(object o)
		{
			if (o == null || ! (o is BorderInfo))
			{
				return false;
			}
			BorderInfo b = (BorderInfo)o;

			return Equals(this, b);
		}

		public static bool operator == (BorderInfo bi1 , BorderInfo bi2)
		{
			// Casting to object compares references, avoiding a recursive call into this operator.
			if ((object)bi1 == null)
			{
				return (object)bi2 == null;
			}
			return bi1.Equals (bi2);
		}

		public static bool operator != (BorderInfo bi1 , BorderInfo bi2)
		{
			return ! (bi1 == bi2);
		}

		public override int GetHashCode()
		{
			// XOR gives swapped endpoints the same hash, and a segment with identical endpoints
			// hashes to 0.
			return p1.GetHashCode() ^ p2.GetHashCode();
		}
	}
}
