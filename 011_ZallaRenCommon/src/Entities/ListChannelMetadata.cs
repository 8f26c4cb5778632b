/*
 * Immutable record for one list channel, holding its key value, its list and result metadata, an
 * optional description and an error with an input-error flag. Values live in explicit backing
 * fields exposed through getters. Description, ResultMeta and Error also have init accessors, so
 * callers can set them in object initializers or with-expressions.
 */
using System.Text.Json.Serialization;

namespace ZallaRen.Common.Entities
{
    public sealed record ListChannelMetadata
    {
        private readonly ListKeyValue _keyValue;
        private readonly string? _description;
        private readonly MetaAttributeCollection _listMeta;
        private readonly MetaAttributeCollection? _resultMeta;
        private readonly string? _error;
        private readonly bool _isInputError;

        public ListChannelMetadata(
            ListKeyValue keyValue,
            MetaAttributeCollection listMeta,
            MetaAttributeCollection? resultMeta,
            string? error = null,
            bool? isInputError = null)
            : this(keyValue)
        {
            _listMeta = listMeta;
            ResultMeta = resultMeta;
            _error = error;
            // When isInputError is not given, any non-null error counts as an input error. For
            // example, an error with no flag gives true, and no error gives false.
            _isInputError = isInputError ?? error != null;
        }

        /// <summary>
        /// The parameter names match the property names so that System.Text.Json can bind each
        /// serialized property to this constructor.
        /// </summary>
        [JsonConstructor]
        public ListChannelMetadata(
            ListKeyValue keyValue,
            string? description,
            MetaAttributeCollection? listMeta,
            MetaAttributeCollection? resultMeta,
            string? error,
            bool isInputError)
        {
            _keyValue = keyValue;
            Description = description;
            _listMeta = listMeta;
            ResultMeta = resultMeta;
            Error = error;
            _isInputError = isInputError;
        }

        public ListChannelMetadata(ListKeyValue keyValue)
        {
            _keyValue = keyValue;
        }

        public ListKeyValue KeyValue => _keyValue;

        public string? Description
        {
            get => _description;
            init => _description = value;
        }

        public MetaAttributeCollection? ListMeta => _listMeta;

        public MetaAttributeCollection? ResultMeta
        {
            get => _resultMeta;
            init => _resultMeta = value;
        }

        public string? Error
        {
            get => _error;
            init => _error = value;
        }

        public bool IsInputError => _isInputError;

        /// <summary>
        /// Only the key, both metadata collections and the error are returned, while Description
        /// and IsInputError are left out.
        /// </summary>
        public void Deconstruct(out ListKeyValue keyValue, out MetaAttributeCollection? listMeta, out MetaAttributeCollection? resultMeta, out string? error)
        {
            keyValue = KeyValue;
            listMeta = ListMeta;
            resultMeta = ResultMeta;
            error = Error;
        }
    }
}
