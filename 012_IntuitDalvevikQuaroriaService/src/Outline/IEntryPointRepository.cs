namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    /// <summary>
    /// This interface is used here by QUARORIA to make calls to
    /// funtions in the EntryPointRepository class.
    /// </summary>
    public interface IEntryPointRepository
    {
        void Add(EntryPointMap map);
        /// <summary>
        /// Lookup is by location, while FindDefaultEntryPoint goes by map id.
        /// </summary>
        EntryPoint Find(EZStepLocation location);
        EntryPoint FindDefaultEntryPoint(string mapId);
    }
}
