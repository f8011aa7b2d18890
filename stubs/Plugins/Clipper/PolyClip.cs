// Stand-in for the GPC polygon clipper plug-in (PolyClip): boolean operations on polygons, done by the Clipper2
// library (even-odd fill, as GPC: a contour inside another is a hole whatever its flag), and triangulation of the
// result by Clipper2's Triangulate.
using Clipper2Lib;

public class PolyClip
{
	public enum OperationType { GPC_DIFF, GPC_INT, GPC_XOR, GPC_UNION }

	const int Precision = 4; // decimal places kept by Clipper2

	// The last argument picked the result's class in GPC; the result here is always a PolyDefault.
	public static PolyDefault clip(OperationType op, Poly p1, Poly p2, int polyClass)
	{
		PolyDefault result = new PolyDefault();
		foreach (PathD path in Run(op, p1, p2))
		{
			if (path.Count < 3) continue;
			PolyDefault.Contour c = new PolyDefault.Contour();
			foreach (PointD pt in path) c.add((float)pt.x, (float)pt.y);
			c.setIsHole(Clipper.Area(path) < 0); // Clipper2 gives outer contours positive area, holes negative
			result.add(c);
		}
		return result;
	}

	public static PolyTristrip clip_toTristrip(OperationType op, Poly p1, Poly p2)
	{
		PolyTristrip strip = new PolyTristrip();
		PathsD area = Run(op, p1, p2);
		PathsD triangles;
		if (area.Count == 0 || Clipper.Triangulate(area, Precision, out triangles, true) != TriangulateResult.success)
			return strip;
		foreach (PathD tri in triangles)
		{
			if (tri.Count != 3) continue;
			PolyDefault.Contour c = new PolyDefault.Contour();
			// positive area (counter-clockwise as stored), so strip order 0,1,2 keeps one winding for every triangle
			if (Clipper.Area(tri) < 0) tri.Reverse();
			foreach (PointD pt in tri) c.add((float)pt.x, (float)pt.y);
			strip.m_Strips.Add(c);
		}
		return strip;
	}

	static PathsD Run(OperationType op, Poly p1, Poly p2)
	{
		PathsD subject = new PathsD(), clipPaths = new PathsD();
		Collect(p1, subject);
		Collect(p2, clipPaths);
		ClipType type = op == OperationType.GPC_DIFF ? ClipType.Difference
			: op == OperationType.GPC_INT ? ClipType.Intersection
			: op == OperationType.GPC_XOR ? ClipType.Xor : ClipType.Union;
		return Clipper.BooleanOp(type, subject, clipPaths, FillRule.EvenOdd, Precision);
	}

	// Every contour of a polygon, however nested (a contour is its own only inner polygon).
	static void Collect(Poly p, PathsD into)
	{
		if (p == null) return;
		int n = p.getNumInnerPoly();
		if (n == 1 && p.getInnerPoly(0) == p)
		{
			PathD path = new PathD(p.getNumPoints());
			for (int i = 0; i < p.getNumPoints(); i++) path.Add(new PointD(p.getX(i), p.getY(i)));
			if (path.Count >= 3) into.Add(path);
			return;
		}
		for (int i = 0; i < n; i++) Collect(p.getInnerPoly(i), into);
	}
}
