/*
 * Records an EasyStep result code such as Done or Back.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    public interface IEasyStepResults
    {
        void SetEasyStepResult(EasyStepResultCodeType resultCode);
    }
}
