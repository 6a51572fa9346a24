/*
 * A row type whose public fields CSVParser fills from matching columns.
 */
using Core.CSV;

public class VersionItem:BaseTemplate
{
    public int id;
    public string fileName;
    public string MD5;
    public int fileSize;
}
