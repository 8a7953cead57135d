/// <summary>
/// A Fungus command that can be filled from a spreadsheet row.
/// </summary>
public interface SpreadsheetFungusCommandConverter
{
    void ConvertFrom(SpreadSheetFungusCommand command);
}
