/// <summary>
/// Column and row indices of one slot cell; both are zero by default.
/// </summary>
public struct SlotIndex
{
	public int ColumnIndex;

	public int RowIndex;
}
