// Stand-in for the GPC polygon clipper plug-in (PolyDefault): a polygon made of inner polygons (contours), each a
// list of points, some flagged as holes. Points are stored as given: the terrain passes them swapped (y, x).
using System.Collections.Generic;
using UnityEngine;

public class PolyDefault : Poly
{
	protected bool m_IsHole;
	protected List<Poly> m_List = new List<Poly>();

	public PolyDefault() : this(false) { }

	public PolyDefault(bool isHole) { m_IsHole = isHole; }

	public override void clear() { m_List.Clear(); }

	// Stores the point swapped, (y, x), as the terrain polygons keep their points.
	public override void addYX(float x, float y) { add(y, x); }

	public override void add(float x, float y)
	{
		if (m_List.Count == 0) m_List.Add(new Contour());
		m_List[0].add(x, y);
	}

	public override void add(Vector2 p) { add(p.x, p.y); }

	public override void add(Poly p) { m_List.Add(p); }

	public override bool isEmpty() { return m_List.Count == 0; }

	public override Rect getBounds()
	{
		float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
		foreach (Poly c in m_List)
		{
			Rect r = c.getBounds();
			if (c.isEmpty()) continue;
			x0 = Mathf.Min(x0, r.xMin); y0 = Mathf.Min(y0, r.yMin); x1 = Mathf.Max(x1, r.xMax); y1 = Mathf.Max(y1, r.yMax);
		}
		return x0 > x1 ? new Rect() : new Rect(x0, y0, x1 - x0, y1 - y0);
	}

	public override Poly getInnerPoly(int polyIndex) { return m_List[polyIndex]; }

	public override int getNumInnerPoly() { return m_List.Count; }

	public override int getNumPoints() { return m_List.Count == 0 ? 0 : m_List[0].getNumPoints(); }

	public override float getX(int index) { return m_List[0].getX(index); }

	public override float getY(int index) { return m_List[0].getY(index); }

	public override bool isHole() { return m_IsHole; }

	public override void setIsHole(bool isHole) { m_IsHole = isHole; }

	public override bool isContributing(int polyIndex) { return m_List[polyIndex].isContributing(0); }

	public override void setContributing(int polyIndex, bool contributes) { m_List[polyIndex].setContributing(0, contributes); }

	public override Poly intersection(Poly p) { return PolyClip.clip(PolyClip.OperationType.GPC_INT, this, p, 0); }

	public override Poly union(Poly p) { return PolyClip.clip(PolyClip.OperationType.GPC_UNION, this, p, 0); }

	public override Poly xor(Poly p) { return PolyClip.clip(PolyClip.OperationType.GPC_XOR, this, p, 0); }

	// Area covered: contours add their area, holes take theirs away.
	public override float getArea()
	{
		float area = 0f;
		foreach (Poly c in m_List) area += c.isHole() ? -c.getArea() : c.getArea();
		return area;
	}

	// One contour: a plain list of points. It is its own (only) inner polygon.
	internal sealed class Contour : Poly
	{
		readonly List<Vector2> m_Points = new List<Vector2>();
		bool m_Hole;
		bool m_Contributes = true;

		public override void clear() { m_Points.Clear(); }
		public override void addYX(float x, float y) { add(y, x); }
		public override void add(float x, float y) { m_Points.Add(new Vector2(x, y)); }
		public override void add(Vector2 p) { m_Points.Add(p); }
		public override void add(Poly p) { for (int i = 0; i < p.getNumPoints(); i++) add(p.getX(i), p.getY(i)); }
		public override bool isEmpty() { return m_Points.Count == 0; }
		public override Rect getBounds()
		{
			if (m_Points.Count == 0) return new Rect();
			Vector2 mn = m_Points[0], mx = m_Points[0];
			foreach (Vector2 v in m_Points) { mn = Vector2.Min(mn, v); mx = Vector2.Max(mx, v); }
			return new Rect(mn.x, mn.y, mx.x - mn.x, mx.y - mn.y);
		}
		public override Poly getInnerPoly(int polyIndex) { return this; }
		public override int getNumInnerPoly() { return 1; }
		public override int getNumPoints() { return m_Points.Count; }
		public override float getX(int index) { return m_Points[index].x; }
		public override float getY(int index) { return m_Points[index].y; }
		public override bool isHole() { return m_Hole; }
		public override void setIsHole(bool isHole) { m_Hole = isHole; }
		public override bool isContributing(int polyIndex) { return m_Contributes; }
		public override void setContributing(int polyIndex, bool contributes) { m_Contributes = contributes; }
		public override Poly intersection(Poly p) { return PolyClip.clip(PolyClip.OperationType.GPC_INT, this, p, 0); }
		public override Poly union(Poly p) { return PolyClip.clip(PolyClip.OperationType.GPC_UNION, this, p, 0); }
		public override Poly xor(Poly p) { return PolyClip.clip(PolyClip.OperationType.GPC_XOR, this, p, 0); }
		// Shoelace formula, always positive.
		public override float getArea()
		{
			float a = 0f;
			for (int i = 0, j = m_Points.Count - 1; i < m_Points.Count; j = i++)
				a += m_Points[j].x * m_Points[i].y - m_Points[i].x * m_Points[j].y;
			return Mathf.Abs(a) * 0.5f;
		}
	}
}
