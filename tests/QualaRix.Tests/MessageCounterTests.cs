/*
 * Tests the message counter. Typing sets lblCounter to "parts/length" and lblCountCost to the same
 * part count. The lengths follow SmsLengthCalculator: up to 160 is one part, and beyond that it is
 * (length + 152) / 153. So 161 gives 313 / 153 = 2 and 307 gives 459 / 153 = 3.
 */
namespace QualaRix.Tests
{
    using System.Windows.Forms;
    using NUnit.Framework;

    [TestFixture]
    public class MessageCounterTests : Session
    {
        private QualaRixMain main;

        [SetUp]
        public void Open()
        {
            main = OpenMain();
        }

        private string CounterAfterTyping(string text)
        {
            Ui.Type(main, "txtMessage", text);
            // Every check also compares the cost label with the part count before the slash.
            Assert.AreEqual(Ui.Get<Label>(main, "lblCountCost").Text, Ui.Get<Label>(main, "lblCounter").Text.Split('/')[0]);
            return Ui.Get<Label>(main, "lblCounter").Text;
        }

        [Test]
        public void CountsPartsAndLength()
        {
            Assert.AreEqual("1/5", CounterAfterTyping("Hello"));
            Assert.AreEqual("1/160", CounterAfterTyping(new string('a', 160)));
            Assert.AreEqual("2/161", CounterAfterTyping(new string('a', 161)));
            Assert.AreEqual("3/307", CounterAfterTyping(new string('a', 307)));
        }

        [Test]
        public void ExtensionCharactersCountTwo()
        {
            // The nine extension characters count 2 each and x counts 1: 18 + 1 = 19.
            Assert.AreEqual("1/19", CounterAfterTyping("^{}\\[]~|\u20acx"));
            // 159 plus the euro sign's 2 is 161, one past a single part.
            Assert.AreEqual("2/161", CounterAfterTyping(new string('a', 159) + "\u20ac"));
        }

        [Test]
        public void TextPastThreePartsIsRefused()
        {
            // 457 + 2 = 459 fills exactly three parts of 153. One more character would make (460 +
            // 152) / 153 = 4 parts, so the text is refused and stays as it was.
            var accepted = new string('a', 457) + "[";
            Assert.AreEqual("3/459", CounterAfterTyping(accepted));
            Ui.Type(main, "txtMessage", accepted + "b");
            Assert.AreEqual(accepted, Ui.Get<TextBox>(main, "txtMessage").Text);
            Assert.AreEqual("3/459", Ui.Get<Label>(main, "lblCounter").Text);
        }

        [Test]
        public void SendIsEnabledOnlyWithText()
        {
            var send = Ui.Get<Button>(main, "btnGo");
            Assert.IsFalse(send.Enabled);
            Ui.Type(main, "txtMessage", "Hi");
            Assert.IsTrue(send.Enabled);
            Ui.Type(main, "txtMessage", "");
            Assert.IsFalse(send.Enabled);
            // Emptying the text disables Send and resets the counter to 0/0.
            Assert.AreEqual("0/0", Ui.Get<Label>(main, "lblCounter").Text);
        }
    }
}
