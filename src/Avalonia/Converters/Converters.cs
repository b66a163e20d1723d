using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Metadata;

using Humanizer;

namespace Britetia.Avalonia.Converters;

/// <summary>A one-way converter from a value to its display form.</summary>
public abstract class OneWayConverter : IValueConverter
{
    public abstract object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture);
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => BindingOperations.DoNothing;
}

/// <summary>Game text to display: decodes entities, '\r' becomes a new line, other control marks go.</summary>
public class HabboStringConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is string s ? new string(WebUtility.HtmlDecode(s).Replace('\r', '\n').Where(c => c == '\n' || !char.IsControl(c)).ToArray()) : value;
}

/// <summary>Turns each run of at least Threshold spaces into a new line.</summary>
public class WhitespaceNewlineConverter : OneWayConverter
{
    public int Threshold { get; set; } = 5;

    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is string s ? Regex.Replace(s, $" {{{Math.Max(1, Threshold)},}}", "\n") : value;
}

/// <summary>Shows an enum value in words (Humanizer), another value as its text.</summary>
public class HumanizerConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is Enum e ? e.Humanize() : value?.ToString();
}

/// <summary>True when the value equals the ConverterParameter, also by text (0 equals 0L and "0").</summary>
public class EqConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        Equals(value, parameter) || System.Convert.ToString(value, CultureInfo.InvariantCulture) == System.Convert.ToString(parameter, CultureInfo.InvariantCulture);
}

/// <summary>The first letter of a text, upper case.</summary>
public class FirstLetterConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is string { Length: > 0 } s ? char.ToUpper(s[0], culture).ToString() : "";
}

/// <summary>Applies its converters in order (back in reverse order).</summary>
public class MultiValueConverter : IValueConverter
{
    [Content]
    public List<IValueConverter> Converters { get; } = [];

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        Converters.Aggregate(value, (v, c) => c.Convert(v, targetType, parameter, culture));

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        Enumerable.Reverse(Converters).Aggregate(value, (v, c) => c.ConvertBack(v, targetType, parameter, culture));
}
