/*
 * Log entries consist of a tag and a message text; InfoEvent carries a fixed "info" tag with a
 * free-form message.
 */
namespace jalbenex.log
{
	// ログイベント
	public abstract class Event
	{	
		// イベントの種別タグ
		public abstract string tag	{ get; }

		// 出力されるメッセージ
		public abstract string message	{ get; }

		public Event()
		{
		}
	}

	public class InfoEvent: Event
	{
		protected string _message;

		public override string tag {
			get {
				return "info";
			}
		}

		public override string message {
			get {
				return _message;
			}
		}

		// 汎用の情報メッセージ
		public InfoEvent(string message)
		{
			_message = message;
		}
	}
}
