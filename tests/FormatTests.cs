/*
 * Pins the text NumberUtils produces for large numbers and times, and how PopupService animates
 * and queues popups. The number checks cover the suffix above a threshold, the short and
 * suffix-only forms, both strip helpers and a comma decimal mark. The popup checks follow an
 * alert's scale frame by frame, and a double tap on a closing popup.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FormatTests
{
    [Fact]
    public void NumbersTakeASuffixEveryThousandFromTheThreshold()
    {
        // Below the default threshold a number keeps grouping and two decimals; from a million it
        // takes three decimals and a word, with trailing zeros dropped, so 2000000 gives "2
        // million".
        Assert.Equal("999,999.00", NumberUtils.GetNumberString(999999));
        Assert.Equal("1.234 million", NumberUtils.GetNumberString(1234567));
        Assert.Equal("2 million", NumberUtils.GetNumberString(2000000));
        // The third argument gives the short form with two decimals and no word, the second gives
        // only the word, which is empty below the threshold.
        Assert.Equal("1.23", NumberUtils.GetNumberString(1234567, false, true));
        Assert.Equal("million", NumberUtils.GetNumberString(1234567, true));
        Assert.Equal("", NumberUtils.GetNumberString(999, true));
        Assert.Equal("1.500 thousand", NumberUtils.GetNumberString(1500, false, false, 1000));
        Assert.Equal("A1", NumberUtils.GetNumberString(3e15, true));
        Assert.Equal("T4", NumberUtils.GetNumberString(double.PositiveInfinity, true));
        Assert.Equal("12", NumberUtils.StripZeroDecimal("12.00"));
        // StripDecimal decides by its second argument, the value: for 12.75 the decimals go, for
        // 2e6 "1.5" stays.
        Assert.Equal("12", NumberUtils.StripDecimal("12.75", 12.75));
        Assert.Equal("1.5", NumberUtils.StripDecimal("1.5", 2e6));

        // A device whose decimal mark is a comma reads the prefix alike.
        var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        System.Globalization.CultureInfo.CurrentCulture = comma;
        try
        {
            Assert.Equal("1,5", NumberUtils.GetNumberString(1500000, false, true));
        }
        finally
        {
            // Resets to the invariant culture, not to whatever was current before, and does so
            // even when the assertion fails.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        }
    }

    [Fact]
    public void TimesShowHoursMinutesOrDays()
    {
        // 3725 s is 1 h 2 min 5 s; 90061 s is one day plus 3661 s, so the days flag prefixes
        // "01d:".
        Assert.Equal("01:02:05", NumberUtils.TimeFormat(3725));
        Assert.Equal("02:05", NumberUtils.TimeFormat(125, false, true));
        Assert.Equal("01d:01:01:01", NumberUtils.TimeFormat(90061, true));
    }

    [Fact]
    public void APopupScalesInOverFramesThenHides()
    {
        Play.NewGame();
        Play.Tap(Play.PopupPath<ConfirmPrivacyPopup>() + "/agreeButton");

        // The privacy popup scales out, then the welcome alert grows from nothing over 0.2 s.
        var scales = new List<float>();
        for (int frame = 0; frame < 40; frame++)
        {
            // Until its turn comes the queued alert waits at its prefab scale.
            AlertPopup alert = Play.Popup<AlertPopup>();
            // Sampling starts on the first frame the alert is below scale 1, so scales[0] is its
            // starting size.
            if (alert != null && (scales.Count > 0 || alert.transform.localScale.x < 1f))
            {
                scales.Add(alert.transform.localScale.x);
            }
            Headless.Frame();
        }
        Assert.True(scales.Count > 10);
        Assert.Equal(0f, scales[0], 3);
        Assert.InRange(scales[6], 0.3f, 0.7f);
        for (int i = 1; i < scales.Count; i++)
        {
            Assert.True(scales[i] >= scales[i - 1]);
        }
        Assert.Equal(1f, scales[scales.Count - 1], 3);
        Assert.Equal(PopupService.PopupState.Showing, PopupService.PopupCurrentState);

        // After OK the alert is still there and already shrinking; it is gone only once its close
        // animation has run.
        Play.Tap(Play.PopupPath<AlertPopup>() + "/okayButton");
        Assert.NotNull(Play.Popup<AlertPopup>());
        Assert.True(Play.Popup<AlertPopup>().transform.localScale.x < 1f);
        Play.Wait(0.5f);
        Assert.Null(Play.Popup<AlertPopup>());
        Play.NoErrors();
    }

    [Fact]
    public void ADoubleTapOnAClosingPopupStillShowsTheNextOne()
    {
        Play.NewGame();
        string agree = Play.PopupPath<ConfirmPrivacyPopup>() + "/agreeButton";
        Play.Tap(agree);
        Play.Tap(agree);
        Play.Wait(1);
        // Both taps landed on the same closing popup, yet exactly one alert is shown, under the
        // popup container.
        AlertPopup[] alerts = Object.FindObjectsOfType<AlertPopup>();
        Assert.Single(alerts);
        Assert.Equal("Canvas/popupContainer/AlertPopup(Clone)", Headless.PathOf(alerts[0].gameObject));
        Play.NoErrors();
    }
}
