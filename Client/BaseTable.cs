/// <summary>
/// Base types for table rows; GetAt here always returns null.
/// </summary>
public class BaseTableElement {
}

public class BaseTableObject {
	public virtual BaseTableElement GetAt(int iTable, int iIndex){
		return null;
	}
}
