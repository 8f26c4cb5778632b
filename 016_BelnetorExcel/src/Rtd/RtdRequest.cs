/*
 * Holds one RTD topic: its id, the lookup expression, the current cell value and a dirty flag.
 * Create picks the subclass from the first parameter, and each subclass fills Value from an entity
 * in SetValue. Errors are stored as ErrorWrapper values so the cell shows an Excel error code.
 * Create calls BuildUp on the container after construction so the container can inject
 * dependencies into the new instance.
 */
namespace Belnetor.Excel.Rtd
{
    using System;
    using System.Runtime.InteropServices;
    using Unity;

    internal abstract class RtdRequest
    {
        /// <summary>
        /// The index of the function identifier.
        /// </summary>
        public const int RequestTypeParameterIndex = 0;

        /// <summary>
        /// The index of the security expression.
        /// </summary>
        public const int RequestExpressionIndex = 1;

        protected RtdRequest(int topicId, string expression)
        {
            this.TopicId = topicId;
            this.Expression = expression;

            // An empty expression has nothing to look up, so the request starts clean with #REF!
            // already set as its value. A non-empty expression starts dirty with no value.
            if (string.IsNullOrEmpty(expression))
            {
                this.SetError(Core.CvErrEnum.ErrRef);
                this.IsDirty = false;
            }
            else
            {
                this.IsDirty = true;
            }
        }

        public abstract bool IsText { get; }

        public int TopicId { get; private set; }

        public string Expression { get; private set; }

        public object Value { get; internal set; }

        public bool IsDirty { get; set; }

        protected static ErrorWrapper CvErr(Core.CvErrEnum error)
        {
            // COM interop passes an ErrorWrapper as an error VARIANT carrying this integer code,
            // which Excel shows as an error value.
            return new ErrorWrapper((int)error);
        }

        internal void SetError(Core.CvErrEnum error)
        {
            this.Value = CvErr(error);
        }

        internal abstract void SetValue(object entity);

        public static RtdRequest Create(Array parameters, int topicId, IUnityContainer container)
        {
            // A null array and an array with fewer than two elements both throw here, because the
            // type slot and the expression slot are both required.
            if (parameters == null || parameters.Length < 2)
            {
                throw new ArgumentNullException("parameters");
            }

            ArgumentNullExceptionEx.ThrowIfNull(container, "container");

            // This is assumed to be the request type:
            var rtdRequestType = parameters.GetValue(RequestTypeParameterIndex) + string.Empty;

            // This is the expression to find:
            var expression = parameters.GetValue(RequestExpressionIndex) + string.Empty;

            // Matching ignores case, so "value" and "Value" both select VALUE. Appending
            // string.Empty above turns a null element into "", which matches no case.
            switch (rtdRequestType.ToUpperInvariant())
            {
                case "VALUE":
                    {
                        var request = new ValueRtdRequest(parameters, topicId, expression);
                        container.BuildUp(request);
                        return request;
                    }

                case "TEXT":
                    {
                        var request = new TextRtdRequest(parameters, topicId, expression);
                        container.BuildUp(request);
                        return request;
                    }

                case "DATE":
                    {
                        var request = new DateRtdRequest(parameters, topicId, expression);
                        container.BuildUp(request);
                        return request;
                    }

                case "COMPANY":
                    {
                        // COMPANY and SECURITY also need a type in the third element. With only
                        // two parameters, break falls through to the null return.
                        if (parameters.Length >= 3)
                        {
                            var request = new CompanyRtdRequest(parameters, topicId, expression, parameters.GetValue(2) + string.Empty);
                            container.BuildUp(request);
                            return request;
                        }

                        break;
                    }

                case "SECURITY":
                    {
                        if (parameters.Length >= 3)
                        {
                            var request = new SecurityRtdRequest(parameters, topicId, expression, parameters.GetValue(2) + string.Empty);
                            container.BuildUp(request);
                            return request;
                        }
                        break;
                    }
            }

            // An unknown request type, or a COMPANY or SECURITY request without a type, yields
            // null instead of an exception.
            return null;
        }
    }
}
