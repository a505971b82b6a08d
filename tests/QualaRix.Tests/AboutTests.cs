namespace QualaRix.Tests
{
    using System.Windows.Forms;
    using NUnit.Framework;

    [TestFixture]
    public class AboutTests : Session
    {
        [Test]
        public void AboutShowsTheVersionAndFindsItIsTheLatest()
        {
            var main = OpenMain();
            Ui.Menu(main, "aboutToolStripMenuItem1");
            var about = Application.OpenForms["About"];
            Assert.AreEqual("Version 1.0.0", Ui.Get<Label>(about, "lblVersion").Text);
            Ui.Press("OK");
            Ui.Click(about, "btnUpdate");
            Ui.Done();
            CollectionAssert.AreEqual(new[] {"You have the latest version."}, Ui.Said);
        }
    }
}
