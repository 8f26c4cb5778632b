using System.Threading.Tasks;

namespace ZallaRen.WpfClient
{
    public interface ISavable
    {

        /// <summary>
        /// Perform common validations and state initialization for all
        /// can save operations.
        /// </summary>
        void Initialize(SavableContext context);

        /// <summary>
        /// Configure the object or source for additional validations.
        /// </summary>
        void PrepareForCanSave(SavableContext context);

        /// <summary>
        /// Do all validations, including sending queries to the server, and return the combined result.
        /// </summary>
        bool CanSave(SavableContext context);

        /// <summary>
        /// Asynchronously save the underlying data.
        /// </summary>
        Task Save();
    }
}
