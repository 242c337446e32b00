/*
 * Looks up named config data as a table of strings, as a single string, or as a string with a
 * fallback value.
 */
namespace GameLogic
{
	public interface IConfigmanager
	{
		string[][] getValues(string name);

		string getValue(string name);

		string getValue(string name, string defValue);
	}
}
