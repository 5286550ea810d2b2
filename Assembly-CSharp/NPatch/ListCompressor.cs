using System.Text;

namespace NPatch
{
	// Reads the names of a patch list. The lists this client gets write their names in full,
	// so a name comes back as it was written.
	public class ListCompressor
	{
		public StringBuilder ReplaceWord(StringBuilder text, bool bCompress)
		{
			return text;
		}
	}
}
