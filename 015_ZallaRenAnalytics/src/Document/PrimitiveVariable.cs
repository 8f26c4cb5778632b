namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Class for variables of primitive types.
    /// </summary>
    /// <typeparam name="T">The primitive .NET type of the value.</typeparam>
    public abstract class PrimitiveVariable<T> : DocumentVariable
    {
        private T m_value;

        /// <summary>
        /// Gets or sets the value of the variable.
        /// </summary>
        [ManuscriptProperty("Value")]
        public T Value
        {
            get { return m_value; }
            set { UpdateProperty(ref m_value, value, "Value"); }
        }

        /// <inheritdoc/>
        public override object ValueFromField(System.Type type, string field)
        {
            return this.Value;
        }
    }
}
