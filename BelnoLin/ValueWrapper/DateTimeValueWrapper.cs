/*
 * Keeps a date both as its source text and as a parsed DateTime?, and updates one side whenever
 * the other is set. Setting the text parses it, first exactly with FormatString or the default
 * day.month.year pattern and then with the current culture. Setting the date formats it back to
 * text with the invariant culture. The tri-state _valid records whether parsing succeeded, and
 * null means no parse has run yet. Equality and hashing compare only the parsed dates.
 */
using System;
using System.Globalization;

namespace BelnoLin.ValueWrapper
{
    public class DateTimeValueWrapper : ValueWrapperBase<DateTime?>
    {
        private const String DEFAULT_FORMAT = "dd.MM.yyyy";

        private String _originalValue;
        private DateTime? _convertedValue;
        /// <summary>
        /// Null means "not yet determined". Value and Valid run the parse on first access in that
        /// state.
        /// </summary>
        private bool? _valid;

        /// <summary>
        /// The empty state is resolved lazily: the first read of Value or Valid parses the null
        /// text, giving a null date and Valid false.
        /// </summary>
        public DateTimeValueWrapper() : base()
        {
            _originalValue = null;
            _convertedValue = null;
            _valid = null;
        }

        /// <summary>
        /// Parsing runs inside the constructor, before a caller could set FormatString, so only the
        /// base class's initial FormatString affects this parse.
        /// </summary>
        public DateTimeValueWrapper(String originalValue) : base()
        {
            _originalValue = originalValue;
            ConvertOriginalToDateTime();
        }

        public DateTimeValueWrapper(DateTime? convertedValue, String formatString = null) : base()
        {
            _convertedValue = convertedValue;
            FormatString = formatString;
            // A null date yields null text, yet Valid is true, because ConvertDateTimeToOriginal
            // always sets it.
            ConvertDateTimeToOriginal();
        }

        public override DateTime? Value
        {
            get
            {
                if (!_valid.HasValue) ConvertOriginalToDateTime();
                return _convertedValue;
            }
            set
            {
                _convertedValue = value;
                ConvertDateTimeToOriginal();
            }
        }

        public String OriginalValue
        {
            get
            {
                return _originalValue;
            }
            set
            {
                _originalValue = value;
                ConvertOriginalToDateTime();
            }
        }

        public override bool Valid
        {
            get
            {
                if (!_valid.HasValue) ConvertOriginalToDateTime();
                return _valid.Value;
            }
        }

        private void ConvertOriginalToDateTime()
        {
            if (String.IsNullOrWhiteSpace(_originalValue))
            {
                _convertedValue = null;
                _valid = false;
            }
            else
            {
                // Text in the format pattern, for example two-digit day, then month, then
                // four-digit year separated by dots under the default, matches the exact parse.
                // Any other text falls back to culture-sensitive TryParse, so the result can
                // depend on the machine's culture.
                if (DateTime.TryParseExact(_originalValue, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result) || DateTime.TryParse(_originalValue, out result))
                {
                    _convertedValue = result;
                    _valid = true;
                }
                else
                {
                    _convertedValue = null;
                    _valid = false;
                }
            }

        }

        private string Format => String.IsNullOrWhiteSpace(this.FormatString) ? DEFAULT_FORMAT : this.FormatString;

        private void ConvertDateTimeToOriginal()
        {
            _originalValue = _convertedValue?.ToString(Format, CultureInfo.InvariantCulture);

            _valid = true;
        }

        public override bool Equals(Object obj)
        {
            DateTimeValueWrapper anotherWrapper = null;
            if (obj is DateTimeValueWrapper) anotherWrapper = (DateTimeValueWrapper)obj;
            else if (obj is DateTime)
            {
                // A DateTime is wrapped through the date constructor and a string through the
                // parsing constructor, so both compare by their parsed value. Any other type is
                // never equal.
                anotherWrapper = new DateTimeValueWrapper((DateTime)obj);
            }
            else if (obj is String)
            {
                anotherWrapper = new DateTimeValueWrapper((String)obj);
            }

            if (anotherWrapper == null) return false;

            // Two wrappers whose text fails to parse both have a null Value, so they compare
            // equal.
            if (this.Value != null)
                return this.Value.Equals(anotherWrapper.Value);
            else
                return anotherWrapper.Value == null;
        }

        public override int GetHashCode()
        {
            // Returning 0 for a null date keeps the hash consistent with Equals, which treats all
            // null dates as equal.
            if (Value == null) return 0;

            unchecked
            {
                int hash = 17;
                hash = hash * 23 + Value.GetHashCode();
                return hash;
            }
        }

        public override string ToString()
        {
            // The source text is returned, which can be null, rather than a formatted date.
            return this.OriginalValue;
        }
    }
}
