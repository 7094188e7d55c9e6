using System.Linq;
using Xunit;

using static Game.Tests.Play;

namespace Game.Tests
{
	// The park's cards other than the flower card: connect, disconnect, destroy, river; the lake and the
	// big river made by connecting four fishing areas; a card on a chip it can't apply to.
	public class ParkCardTests
	{
		const string D = "dump\n";
		// New game → map, the opening news closed. The cursor is on the info office (4,8); the pond is (5..6,5..6).
		static readonly string Start = ToMap + "wait 100\n" + K("Return", 20);

		// Menu ▸ ｶｰﾄﾞ (the steward's two pages the first time), the n-th card held.
		// Held at a new game: 花畑 0, 池 1, 道 2 (×3), 川 3 (×4), 切断 4, 破壊 5; a card used up leaves the list.
		static string Card(int n, bool first = false)
		{
			return Soft2 + K("Return", 20, first ? 3 : 1) + K("DownArrow", 5, n) + K("Return", 20);
		}

		// A connect card: the chip under the cursor after the moves, then the neighbour after the second moves.
		static string Connect(string from, string to)
		{
			return Card(2) + from + K("Return", 20) + to + K("Return", 20) + "wait 200\n";
		}

		[Fact]
		public void ConnectingThePondsFourChipsMakesALakeAndADisconnectCardBreaksIt()
		{
			string s = Start + K("RightArrow") + K("UpArrow", 5, 3) + Card(2, true) + K("Return", 20) + K("RightArrow") + K("Return", 20) + "wait 200\n"
				+ Connect(K("DownArrow"), K("UpArrow")) + Connect(K("LeftArrow") + K("DownArrow"), K("UpArrow")) + D + K("Return", 30) + D
				+ K("Return", 30, 5) + Card(3) + K("Return", 20) + "wait 200\n" + K("Return", 30) + D;
			string[] d = Dumps(Play.Run("park", s, Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"水辺を4つ接続したところ\"", d[0]);
			Assert.Contains("\"「湖」に変化しました\"", d[1]);
			// The disconnected chip's command list: a pond again.
			Assert.Contains("(303.2,63.8,1,1) \"池\"", d[2]);
			Assert.Contains("\"釣りに行く\"", d[2]);
		}

		[Fact]
		public void FourRiversConnectedBecomeABigRiver()
		{
			// Rivers on (5,8) (6,8) (7,8) (7,7), then connected in a row.
			string s = Start + K("RightArrow") + Card(3, true) + K("Return", 20) + "wait 200\n" + D + K("Return", 30)
				+ Card(3) + K("RightArrow") + K("Return", 20) + "wait 200\n" + Card(3) + K("RightArrow") + K("Return", 20) + "wait 200\n"
				+ Card(3) + K("UpArrow") + K("Return", 20) + "wait 200\n"
				+ Connect(K("DownArrow"), K("LeftArrow")) + Connect(K("LeftArrow"), K("RightArrow")) + Connect(K("RightArrow") + K("UpArrow"), K("DownArrow"))
				+ K("Return", 30) + D;
			string[] d = Dumps(Play.Run("park", s, Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"新パネル\"", d[0]);
			Assert.Contains("\"「大河」に変化しました\"", d[1]);
		}

		[Fact]
		public void ADestroyCardTurnsThePondIntoWasteland()
		{
			string s = Start + K("RightArrow") + K("UpArrow", 5, 3) + Card(5, true) + K("Return", 20) + "wait 200\n" + K("Return", 30) + D;
			string d = Play.LastDump(Play.Run("park", s, Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("(287.3,63.8,1,1) \"荒地\"", d);
		}

		// Destroying the info office gives back an info office card, which takes the destroy card's row.
		[Fact]
		public void ADestroyCardOnTheInfoOfficeGivesBackAnOfficeCard()
		{
			string s = Start + Card(5, true) + K("Return", 20) + "wait 80\n" + D + "wait 100\n" + Soft2 + K("Return", 20) + D;
			string[] d = Dumps(Play.Run("park", s, Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"案内所を補給しました\"", d[0]);
			Assert.Contains("(71.8,590.5,1,1) \"案内所カード\"", d[1]);
		}

		[Fact]
		public void AFlowerCardOnTheInfoOfficeIsRefusedAndKept()
		{
			string s = Start + Card(0, true) + K("Return", 20) + D + Soft2 + Soft2 + K("Return", 20) + D;
			string[] d = Dumps(Play.Run("park", s, Play.NewDir(), "http://127.0.0.1:1"));
			Assert.Contains("\"このパネルは使えません\"", d[0]);
			Assert.Contains("(271.3,63,1,1) \"案内所\"", d[0]);
			// Still held: the card list again, its top row the flower card ×1.
			Assert.Contains("(516,377.7,1,1) \"×1\"", d[1]);
		}
	}
}
