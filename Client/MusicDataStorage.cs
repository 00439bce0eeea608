/*
 * Stores music and ambient entries as a Unity asset, each pairing a polygon region with a file, a
 * reuse delay and an instance flag.
 */
using UnityEngine;

public class MusicDataStorage : ScriptableObject
{
	[System.Serializable]
	public class SoundData
	{
		public int index;
		public string name;
		public Vector2[] points;
		public string fileName;
		public int delay;
		public bool bInstanceFlag;

		/// <summary>
		/// Ray casting: a horizontal line through the point is crossed with each edge, the last
		/// point wrapping to the first, and the point is inside when both sides count odd. For
		/// square (0,0),(10,0),(10,10),(0,10) and point (5,5), the edges at x = 0 and x = 10 give
		/// left 1, right 1, so true. A flag mismatch or empty points returns false.
		/// </summary>
		public bool Contains(Vector2 point, bool bIns)
		{
			// flag compare
			if(bIns != bInstanceFlag)
				return false;

			int left = 0;
			int right = 0;
			
			for(int i = 0; i < points.Length; ++i)
			{
				float x1 = -30000;
				float y1 = point.y;
				float x2 = 30000;
				float y2 = point.y;
			
				float x3 = points[i].x;
				float y3 = points[i].y;
				float x4 = points[(i + 1 == points.Length) ? 0 : i + 1].x;
				float y4 = points[(i + 1 == points.Length) ? 0 : i + 1].y;
			
				// Skips edges with the line's slope, that is horizontal ones.
				if(((y2 - y1) / (x2 - x1)) != ((y4 - y3) / (x4 - x3)))
				{
					float Ua, Ub;
				
					float d = (x2 - x1) * (y4 - y3) - (y2 - y1) * (x4 - x3);
					if(d != 0)
					{
						Ua = ((y1 - y3) * (x4 - x3) - (x1 - x3) * (y4 - y3)) / d;
						Ub = ((y1 - y3) * (x2 - x1) - (x1 - x3) * (y2 - y1)) / d;
					
						if((Ua >= 0.0f && Ua <= 1.0f) && (Ub >= 0.0f && Ub <= 1.0f))
						{
							Vector2 cross = new Vector2((x1 + Ua * (x2 - x1)), (y1 + Ua * (y2 - y1)));
							if(cross.x < point.x) left += 1;
							else right += 1;
						}
					}				
				}
			}
		
			if((left % 2) == 1 && (right % 2) == 1)
				return true;
			else
				return false;
		}
	}
	
	public SoundData[] musicDatas = new SoundData[0];
	public SoundData[] ambientDatas = new SoundData[0];
}
