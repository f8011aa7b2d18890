/*
 * A list that keeps a current position which wraps: MoveNext past the last index returns to 0, and
 * MovePrevious before 0 goes to the last index. MoveTo outside 0..Count-1 throws.
 */
using System;
using System.Collections.Generic;

public class CircularList<T> : List<T>
{
	private int _current;
	
	public CircularList(IEnumerable<T> collection) : base(collection)
	{
	}
	
	public T Current
	{
		get { return this[_current]; }
	}
	
	public void MoveNext()
	{
		_current ++;
		if( _current >= this.Count)
			_current = 0;
	}
	
	public void MovePrevious()
	{
		_current --;
		
		if( _current < 0)
			_current = (this.Count - 1);
	}
	
	public void MoveTo(int newIndex)
	{
		if (newIndex >= 0 && newIndex < Count)
		{
		    _current = newIndex;
		}
		else
		{
			throw new ArgumentException(
				"Could not move CircularList to newIndex: " + newIndex,
				". newIndex is Out of range.");
		}
	}
}
