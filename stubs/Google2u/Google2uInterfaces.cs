// Stand-in for Google2u (Google Sheets importer): the interfaces its generated row and database classes implement.
namespace Google2u
{
    public interface IGoogle2uRow
    {
        int Length { get; }
        string this[int i] { get; }
        string GetStringDataByIndex(int index);
        string GetStringData(string colID);
    }

    public interface IGoogle2uDB { }
}
