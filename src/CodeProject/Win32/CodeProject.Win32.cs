/*
 * Declares a message-hook delegate that takes the message and a Handled flag by reference, plus
 * bitwise-combinable hotkey modifier flags.
 */
namespace CodeProject.Win32
{
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Xml.Serialization;
	using System.Security;
	using System.Windows.Forms;


    public delegate void
		MessageEventHandler
		(
			object Sender,
			ref Message msg,
			ref bool Handled
		);


	public enum
		Modifiers
	{
		MOD_ALT		= 0x1,
		MOD_CONTROL	= 0x2,
		MOD_SHIFT	= 0x4,
		MOD_WIN		= 0x8
	}
}
