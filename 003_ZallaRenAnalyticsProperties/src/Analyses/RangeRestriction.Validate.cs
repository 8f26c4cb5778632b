namespace ZallaRen.AnalyticsProperties.Analyses
{
    public abstract partial class RangeRestriction<T>
    {
        /// <summary>
        /// Checks the value of a <see cref="PrimitiveVariable{T}"/> against the inclusive bounds,
        /// as the date restrictions do.
        /// </summary>
        public override string Validate(DocumentVariable variable)
        {
            if (variable is not PrimitiveVariable<T> x)
                return "Restriction is not compatible with variable type";

            if (!variable.Restriction.Enabled)
                return string.Empty;

            if (x.Value.CompareTo(Min) < 0)
                return "Values below " + Min + " are not allowed";

            if (x.Value.CompareTo(Max) > 0)
                return "Values above " + Max + " are not allowed";

            return string.Empty;
        }
    }
}
