/*
 * Empty common base so SandBoxResponse.payload can hold any typed payload.
 */
using System.Dynamic;

namespace Intuit.AppShell.Native.ResponseModel
{
    public class BaseEventPayload
    {
    }
}
