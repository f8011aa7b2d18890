/*
 * Defines an abstract polygon that is built up point by point or by appending another Poly. It may
 * hold indexed inner polygons, each flagged as a hole or as contributing. Implementations report
 * bounds, area and per-point coordinates, and return a Poly from intersection, union and xor.
 */
using UnityEngine;

public abstract class Poly {

	public abstract void clear();
	
	public abstract void addYX(float x, float y);
	
	public abstract void add(float x, float y);
	
	public abstract void add(Vector2 p);
	
	public abstract void add(Poly p);
	
	public abstract bool isEmpty();
	
	public abstract Rect getBounds();
	
	public abstract Poly getInnerPoly(int polyIndex);
	
	public abstract int getNumInnerPoly();
	
	public abstract int getNumPoints();
	
	public abstract float getX(int index);
	
	public abstract float getY(int index);
	
	public abstract bool isHole();
	
	public abstract void setIsHole(bool isHole);
	
	public abstract bool isContributing(int polyIndex);
	
	public abstract void setContributing(int polyIndex, bool contributes);
	
	public abstract Poly intersection(Poly p);
	
	public abstract Poly union(Poly p);
	
	public abstract Poly xor(Poly p);

	public abstract float getArea();
}
