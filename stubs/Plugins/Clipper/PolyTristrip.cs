// Stand-in for the GPC polygon clipper plug-in (PolyTristrip): the triangle strips of a clip result, each strip a
// polygon whose consecutive point triples are triangles (here every strip is one triangle of 3 points).
using System.Collections.Generic;

public class PolyTristrip
{
	internal readonly List<Poly> m_Strips = new List<Poly>();

	public int getNumInnerPoly() { return m_Strips.Count; }

	public Poly getInnerPoly(int polyIndex) { return m_Strips[polyIndex]; }
}
