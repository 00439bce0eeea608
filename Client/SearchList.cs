/*
 * Keeps Transforms in an array whose first iCount slots are live, and doubles the capacity
 * iMaxList when it fills. Insert moves an entry to the front without duplicating it, Add appends,
 * and Sort orders entries by their Status component's fDistance.
 */
using UnityEngine;

public class SearchList  {
	
	public  int  iCount;
	
	public  Transform[] SearchedList = new Transform[100];
	public  int     iMaxList = 100;
	
	public SearchList()
	{
	}
	
	public void  Insert(Transform first)
	{
		// Expanding first leaves room in the rebuilt array for the new entry plus every existing
		// one.
		if (iCount +1 >= iMaxList)
		{
			Expand();
		}
		Transform[] NewSearchList = new Transform[iMaxList];
		NewSearchList[0] = first;
		int 	NewCount = 1;
		bool	NoDuplicate = true;
		for (int 	i = 0; i < iCount; i++)
		{
			
			if (SearchedList[i] == first) 
				NoDuplicate = false;
			else
			{	
				NewSearchList[NewCount++] = SearchedList[i];
			}	
			
		}
		SearchedList = NewSearchList;
		
		// A duplicate is only moved, so the count stays the same: inserting B into [A,B,C] gives
		// [B,A,C].
		if (NoDuplicate) iCount++;

	}
	
	public void Expand()
	{
		Transform[] NewSearchList = new Transform[iMaxList * 2];
		for (int i = 0; i < iMaxList; i++)
		{
			NewSearchList[i] = SearchedList[i];
		}
		
		iMaxList *= 2;
		
		SearchedList = NewSearchList;

	}
	
	public void  Add(Transform obj)
	{
		SearchedList[iCount] = obj;
		iCount++;
		if (iCount >= iMaxList)
		{
			Expand();
		}
		
	}
	
	public void	Init()
	{
		iCount = 0;
	}
	
	public void	Clear()
	{
		// Only the count is reset, and old references stay in the array until they are
		// overwritten.
		iCount = 0;
	}
	
	public void  Sort()
	{
	    
	    for( int i=0; i<iCount-1; i++)
	    {
	    	Transform iTransform = SearchedList[i];
	    	Status iStatus = iTransform.GetComponent(typeof(Status)) as Status;
	    	
	    	for( int k=i+1; k<iCount; k++)
	    {
	    	Transform kTransform = SearchedList[k];
	    	Status kStatus = kTransform.GetComponent(typeof(Status)) as Status;
	    	
		        if(iStatus.fDistance>kStatus.fDistance)
		        {
		           Transform temp = SearchedList[i];
		           SearchedList[i] = SearchedList[k];
		           SearchedList[k] = temp;
		           // This keeps iStatus matching the element now at i, so later comparisons use
		           // the current smallest distance.
		           iStatus = kStatus;
		        }
	   	 }
		}
	   
	    
	}
	
	public bool IsMember(Transform tr)
	{
	    for(int i = 0; i < iCount; i++)
	    {
			
	    	if (SearchedList[i] == tr)
	    	{
	    		return true;
	    	}
	    }
	    return false;
	}
	
	
}
