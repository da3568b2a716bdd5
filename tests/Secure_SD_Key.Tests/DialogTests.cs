/*
 * Drives the password dialogs, the status message and the custom controls while they are shown
 * non-modally, so every handler runs on the test thread. The tests check input gating, Result and
 * Password after each button, the keys that close a message, that a disposed progress bar stops
 * animating, and how RoundButton restyles when disabled.
 */
using CustomControl;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WinForm;
using Xunit;

namespace Secure_SD_Key.Tests
{
    public class DialogTests
    {
        [Fact]
        public void SetPasswordEnablesOkForTwoEntriesAndChecksThatTheyMatch()
        {
            using (SetPassword Dialog = new SetPassword())
            {
                Dialog.Show();
                RoundButton Ok = Ui.Find<RoundButton>(Dialog, "Btn_OK");
                TextBox Password = Ui.Find<TextBox>(Dialog, "TextBox_Password");
                TextBox Confirm = Ui.Find<TextBox>(Dialog, "TextBox_Password2");
                // The placeholders count as empty.
                Ui.PumpUntil(() => Ok.Disabled);
                Password.Text = "abc";
                Confirm.Text = "abd";
                // OK turns on as soon as both boxes hold text, even when the two entries differ.
                Ui.PumpUntil(() => !Ok.Disabled);

                string Shown = null;
                // A mismatch opens a modal error box, and PerformClick does not return until that
                // box closes. This WinForms timer ticks inside the modal loop, records the box's
                // caption, stops itself so it fires once, and closes the box. It must be started
                // before the click.
                using (System.Windows.Forms.Timer Closer = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    Closer.Tick += (Sender, Args) =>
                    {
                        foreach (Form Open in Application.OpenForms)
                            if (Open.Modal)
                            {
                                Shown = Open.Text;
                                Closer.Stop();
                                Open.Close();
                                return;
                            }
                    };
                    Closer.Start();
                    Ok.PerformClick();
                }
                Assert.Equal("Error", Shown);
                // After a mismatch the result stays false, no password is kept and both boxes are
                // emptied.
                Assert.False(Dialog.Result);
                Assert.Null(Dialog.Password);
                Assert.Equal("", Password.Text + Confirm.Text);
                Ui.PumpUntil(() => Ok.Disabled);
                // Enter in the emptied boxes is ignored while OK is disabled.
                MethodInfo KeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
                KeyPress.Invoke(Confirm, new object[] { new KeyPressEventArgs('\r') });
                Assert.False(Dialog.Result);

                Password.Text = "abc";
                Confirm.Text = "abc";
                Ui.PumpUntil(() => !Ok.Disabled);
                // A busy UI thread keeps the watcher waiting on it; closing must not hang then.
                Thread.Sleep(300);
                // Enter in a box runs the same check as OK.
                KeyPress.Invoke(Confirm, new object[] { new KeyPressEventArgs('\r') });
                Assert.True(Dialog.Result);
                Assert.Equal("abc", Dialog.Password);
                // A matching Enter stores the password, sets Result and hides the dialog.
                Assert.False(Dialog.Visible);
            }
        }

        [Fact]
        public void CleanPasswordResultIsTrueOnlyAfterOk()
        {
            using (CleanPassword Dialog = new CleanPassword())
            {
                Dialog.Show();
                // Clicking OK alone is enough to make Result true.
                Ui.Find<RoundButton>(Dialog, "Btn_OK").PerformClick();
                Assert.True(Dialog.Result);
            }
            using (CleanPassword Dialog = new CleanPassword())
            {
                Dialog.Show();
                Ui.Find<RoundButton>(Dialog, "Btn_Cancel").PerformClick();
                // Cancel leaves Result false and hides the dialog.
                Assert.False(Dialog.Result);
                Assert.False(Dialog.Visible);
            }
        }

        /// <summary>
        /// The subclass exposes the protected OnKeyDown, so keys reach StatusMsg's handler without
        /// focus or real input.
        /// </summary>
        private class KeyedStatusMsg : StatusMsg
        {
            public KeyedStatusMsg(string Message) : base(Message) { }

            public void Press(Keys Key)
            {
                OnKeyDown(new KeyEventArgs(Key));
            }
        }

        [Fact]
        public void StatusMsgClosesOnItsKeys()
        {
            using (KeyedStatusMsg Message = new KeyedStatusMsg("Password set successfully"))
            {
                Message.Show();
                // The label shows the message wrapped in double quotes.
                Assert.Equal("\"Password set successfully\"", Ui.Find<Label>(Message, "Label_Message").Text);
                // A key that is not one of StatusMsg's closing keys leaves it open, while Escape
                // hides it.
                Message.Press(Keys.A);
                Assert.True(Message.Visible);
                Message.Press(Keys.Escape);
                Assert.False(Message.Visible);
            }
        }

        [Fact]
        public void ProgressBarStopsWithItsControl()
        {
            using (Form Host = new Form())
            {
                PanelProgressBar Bar = new PanelProgressBar();
                Host.Controls.Add(Bar);
                Host.Show();
                // The bar is disposed straight after starting, so the test passes only if disposal
                // also stops the animation.
                Bar.RunAnimation();
                Bar.Dispose();
                // A tick after this would draw on the disposed control and throw.
                Ui.PumpUntil(() => false, 300);
            }
        }

        [Fact]
        public void RoundButtonDisabledRestylesAndSwallowsClicks()
        {
            using (Form Host = new Form())
            using (Bitmap On = new Bitmap(4, 4), Off = new Bitmap(4, 4))
            {
                RoundButton Button = new RoundButton { BackColor = Color.Purple, ForeColor = Color.White, DisabledBackColor = Color.Black,
                                                       DisabledForeColor = Color.Gray, ImageEnabled = On, ImageDisabled = Off };
                int Clicks = 0;
                Button.Click += (Sender, Args) => Clicks++;
                Host.Controls.Add(Button);
                Host.Show();

                // The first assignment, as the designer makes it, only stores the value, and
                // enabling a button never disabled keeps its colors and image.
                Button.Disabled = true;
                Assert.Equal(Color.Purple, Button.BackColor);
                Button.Disabled = false;
                Assert.Equal(Color.Purple, Button.BackColor);
                Assert.Null(Button.Image);
                Button.Disabled = true;
                Assert.Equal(Color.Black, Button.BackColor);
                Assert.Equal(Color.Gray, Button.ForeColor);
                Assert.Same(Off, Button.Image);
                // While the button is disabled, PerformClick raises no Click.
                Button.PerformClick();
                Assert.Equal(0, Clicks);

                // Re-enabling the button restores the original colours and the enabled image.
                Button.Disabled = false;
                Assert.Equal(Color.Purple, Button.BackColor);
                Assert.Equal(Color.White, Button.ForeColor);
                Assert.Same(On, Button.Image);
                Button.PerformClick();
                Assert.Equal(1, Clicks);

                // The outline is drawn in FrameColor.
                Button.FrameColor = Color.Red;
                using (Bitmap Shot = new Bitmap(Button.Width, Button.Height))
                {
                    Button.DrawToBitmap(Shot, new Rectangle(0, 0, Shot.Width, Shot.Height));
                    // The pixel is sampled at mid-width on the top row, which is part of the
                    // outline and away from the rounded corners.
                    Assert.Equal(Color.Red.ToArgb(), Shot.GetPixel(Shot.Width / 2, 0).ToArgb());
                }
            }
        }
    }
}
