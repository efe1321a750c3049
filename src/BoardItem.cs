/// <summary>
/// A board position's row, column and character number, where a character of '0' marks an empty
/// item.
/// </summary>
[System.Serializable]
public class BoardItem
{
    public int row;
    public int column;
    public int characterNumber;
    public char character;

    public bool isEmpty()
    {
        return character == '0';
    }
}
