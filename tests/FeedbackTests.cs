// Feedback by email, sent to the SMTP server's replacement on this machine.
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MimeKit;
using Smtp;
using Xunit;

/// <summary>
/// Each scenario drives the game through Play's text commands against an SmtpReplacement on
/// loopback, then checks the screen, the save flags and the mail the server received.
/// </summary>
public class FeedbackTests
{
    // A scene whose feedback goes to a fresh SMTP replacement, trusted by this process.
    private static Play PlayWith(SmtpReplacement server)
    {
#pragma warning disable SYSLIB0014
        ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
            certificate != null && certificate.GetCertHashString() == server.Certificate.GetCertHashString();
#pragma warning restore SYSLIB0014
        return new Play(null, "127.0.0.1", server.Port.ToString(CultureInfo.InvariantCulture));
    }

    [Fact]
    public void SubmittedFeedbackIsMailedWithTheSaveAndLogThenThankedAndNothingClosesMeanwhile()
    {
        using SmtpReplacement server = SmtpReplacement.Start(0, null);
        Play play = PlayWith(server);
        play.Run("click Options", "click Feedback");
        Assert.Contains("button Submit (disabled)", play.Screen());
        play.Run("type Field Love the jelly!");
        Assert.Contains("button Submit\n", play.Screen());
        // Back and Background are clicked while the send is pending, and the wait pop-up must
        // stay. The server has nothing yet, because the mail only arrives after game time passes
        // below.
        play.Run("click Submit", "click Back", "click Background");
        Assert.Contains("Content: Please wait...", play.Screen());
        Assert.Empty(server.Messages);

        play.Run("wait 2.8");
        MimeMessage mail = server.Messages.Single().Message;
        Assert.Equal("Program - V1.0", mail.Subject);
        Assert.Contains("Love the jelly!", mail.TextBody);
        // There must be exactly two attachments in this order, and the last, Debug.dat, must hold
        // the UIFeedback analytics line.
        Assert.Equal(new[] { "GameData.dat", "Debug.dat" }, mail.Attachments.OfType<MimePart>().Select(a => a.FileName));
        Assert.Contains("Analytics event: UIFeedback", ((TextPart)mail.Attachments.OfType<MimePart>().Last()).Text);
        Assert.StartsWith("[Info]\n  Title: Feedback", play.Screen());
        // A successful send switches UIFeedbackPopUpOn off.
        Assert.False(Play.Save.UIFeedbackPopUpOn);
        play.Run("click OK");
        Assert.StartsWith("[Options]", play.Screen());
    }

    [Fact]
    public void WithoutInternetNothingIsSentAndTheFieldStillDecidesSubmit()
    {
        using SmtpReplacement server = SmtpReplacement.Start(0, null);
        Play play = PlayWith(server);
        play.Run("network off", "click Options", "click Feedback", "type Field Hello", "click Submit");
        Assert.StartsWith("[Info]\n  Title: Internet Failed", play.Screen());
        play.Run("click OK", "click Feedback");
        // On reopening, Submit is disabled again, as it was on first opening with an empty field,
        // and three seconds later nothing has reached the server.
        Assert.Contains("button Submit (disabled)", play.Screen());
        play.Run("click Background");
        Assert.StartsWith("[Options]", play.Screen());
        play.Run("wait 3");
        Assert.Empty(server.Messages);
    }

    [Fact]
    public void AFailedSendShowsTheFailureAndUnlocksTheUI()
    {
        // Port 0 makes the system pick a free loopback port. Stopping the listener leaves nothing
        // listening there, so the game's connection is refused and the send fails.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        Play play = new Play(null, "127.0.0.1", port.ToString(CultureInfo.InvariantCulture));
        play.Run("click Options", "click Feedback", "type Field Hello", "click Submit", "wait 3");
        Assert.StartsWith("[Info]\n  Title: Internet Failed", play.Screen());
        // Unlike a successful send, a failure leaves UIFeedbackPopUpOn on.
        Assert.True(Play.Save.UIFeedbackPopUpOn);
        play.Run("click OK");
        Assert.StartsWith("[Options]", play.Screen());
    }

    [Fact]
    public void AfterFiveGamesTheFeedbackPopUpComesAndSendsWhileTheGameIsPaused()
    {
        using SmtpReplacement server = SmtpReplacement.Start(0, null);
        Play play = PlayWith(server);
        play.Run("click Play", "click OK");
        // The loop ends four games on Game Over. The fifth game, just after it, brings the
        // Feedback pop-up instead.
        for (int i = 0; i < 4; i++)
        {
            play.Run("touch Spikes", "wait 2.1", "click No");
            Assert.StartsWith("[Game Over]", play.Screen());
            play.Run("click Play");
        }
        play.Run("touch Spikes", "wait 2.1", "click No");
        Assert.StartsWith("[Feedback]", play.Screen());
        Assert.Contains("toggle Don't Show Again: off", play.Screen());
        // Each toggle writes through to the save at once: the first turns UIFeedbackPopUpOn off
        // and the second turns it back on.
        play.Run("toggle Don't Show Again");
        Assert.False(Play.Save.UIFeedbackPopUpOn);
        play.Run("toggle Don't Show Again");
        Assert.True(Play.Save.UIFeedbackPopUpOn);
        play.Run("type Field From the pop-up", "click Submit", "wait 3");
        Assert.Contains("From the pop-up", server.Messages.Single().Message.TextBody);
        Assert.StartsWith("[Info]\n  Title: Feedback", play.Screen());
        Assert.False(Play.Save.UIFeedbackPopUpOn);
        play.Run("click OK", "click No", "click Play");
        // With the flag off after sending, five more game overs bring no Feedback pop-up, yet the
        // Rate Game pop-up still appears.
        for (int i = 0; i < 5; i++)
        {
            play.Run("touch Spikes", "wait 2.1", "click No");
            Assert.DoesNotContain("[Feedback]", play.Run("show"));
            play.Run("click Home", "click Play");
        }
        Assert.StartsWith("[Rate Game]", play.Screen());
    }
}
