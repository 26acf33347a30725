namespace SodaGui.Models
{
	public class DataInsightPageModel
	{
		/// <summary>
		/// 通し番号
		/// </summary>
		public int Serial
		{ get; }

		/// <summary>
		/// ページ内の行数
		/// </summary>
		public int InPageSerial
		{ get; }

		/// <summary>
		/// ページ番号
		/// </summary>
		public int PageNum
		{ get; }

		public DataInsightPageModel(int serial, int inPageSerial, int pageNum)
		{
			Serial = serial;
			InPageSerial = inPageSerial;
			PageNum = pageNum;
		}
	}
}
