/*
 * Runs a JavaScript service inside a ClearScript V8 engine and forwards service bus requests to
 * the script's global ServiceBusRequestHandler object. Init must be called first. It reads the
 * script file, creates the engine (with debugging when a positive port is given), registers the
 * consoleController, console and ServiceBus host objects, runs the script, and then defines timer
 * and logging helpers. After that, StartEndPoint and the sync and async GET, POST, PUT and DELETE
 * overrides call into the script. Any exception caught is logged and raised through
 * ServiceFailureEvents. Init and StartEndPoint rethrow; request methods turn the failure into
 * error JSON, which they either return or deliver to the response handler.
 */
using System;
using Intuit.Dalvevik.ServiceBusWindows.Logging;
using System.IO;
using Microsoft.ClearScript.V8;
using Microsoft.ClearScript;
using Intuit.Dalvevik.ServiceBusWindows.Exceptions;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    /// <summary>
    /// Holds one V8 engine per instance, used from Init until Dispose; every request method assumes
    /// Init has completed successfully.
    /// </summary>
    public class EmbeddedJavaScriptRequestHandler : RequestHandlerBase, IDisposable
    {
        /// <summary>
        /// Used only in log messages; assigned before the file read so a failed read still records
        /// which path was attempted.
        /// </summary>
        private string _jsFilePath = "";
        /// <summary>
        /// Null until InitCommon creates it and null again after Dispose; a request made in either
        /// state throws NullReferenceException, which the generic catch turns into error JSON.
        /// </summary>
        private V8ScriptEngine _v8Engine;
        /// <summary>
        /// Passed as ErrorSource in every failure event and as the first argument to
        /// BuildErrorJson, so errors can be traced back to this service.
        /// </summary>
        private string _serviceName = "";

        /// <summary>
        /// Creates the engine without debugging; the -1 port is ignored because the debug flag is
        /// false.
        /// </summary>
        public void Init(string serviceName, string jsFilePath)
        {
            InitCommon(serviceName, jsFilePath, false, -1);
        }

        /// <summary>
        /// Debugging is enabled only when debugPort is positive; 0 or a negative port quietly falls
        /// back to a plain engine.
        /// </summary>
        public void Init(string serviceName , string jsFilePath , int debugPort)
        {
            InitCommon(serviceName, jsFilePath, true, debugPort);
        }

        /// <summary>
        /// Validation runs in order: jsFilePath is checked before serviceName, so when both are
        /// empty the jsFilePath message is thrown, and neither check raises a failure event. Then
        /// come file read, engine creation, and script load, each with its own catch so the failure
        /// event names the stage that failed.
        /// </summary>
        private void InitCommon(string serviceName, string jsFilePath, bool enableDebugPort, int debugPort)
        {
            if (string.IsNullOrEmpty(jsFilePath))
            {
                throw new ArgumentException("EmbeddedJavaScriptRequestHandler: jsFilePath script is null or empty");
            }
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentException("EmbeddedJavaScriptRequestHandler: serviceName is null or empty");
            }
            _serviceName = serviceName;

            string JsContent = string.Empty;

            try
            {
                _jsFilePath = jsFilePath;
                // A read failure such as a missing file or denied access is logged, reported as an
                // unknown failure, and rethrown; no engine exists yet, so there is nothing to
                // dispose.
                JsContent = File.ReadAllText(jsFilePath);
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failure in reading - " + jsFilePath);
                Logger.Error(e);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

                throw;
            }

            try
            {
                // For example, Init("svc", path, 9000) creates an engine with EnableDebugging
                // listening on port 9000, while Init("svc", path, 0) takes the else branch.
                if (enableDebugPort && (debugPort > 0))
                {
                    _v8Engine = new V8ScriptEngine(V8ScriptEngineFlags.EnableDebugging, debugPort);
                }
                else
                {
                    _v8Engine = new V8ScriptEngine(V8ScriptEngineFlags.None);
                }
            }
            catch (Exception e)
            {
                // Engine creation failures raise OnScriptEngineFailed rather than the
                // unknown-failure event; this try is outside the finally below, so no disposal
                // happens here.
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed to Create V8 Script engine");
                Logger.Error(e);
                ServiceFailureEvents.OnScriptEngineFailed(this, new ScriptEngineFailedEventArgs { ScriptError = e.Message, ErrorSource = _serviceName });

                throw e;
            }

            // Stays false if anything between host registration and the logging helpers throws,
            // which makes the finally dispose the half-built engine.
            bool isJsLoadSucceeded = false;

            try
            {
                // Two separate ConsoleController instances are registered; the logging helpers
                // defined later call the one named consoleController.
                _v8Engine.AddHostObject("consoleController", new ConsoleController());
                _v8Engine.AddHostObject("console", new ConsoleController());
                // The bridge receives the engine itself, so script callbacks scheduled through it
                // run in this same engine.
                _v8Engine.AddHostObject("ServiceBus", new JavaScriptServiceBus(_v8Engine));

                // The script must leave a global ServiceBusRequestHandler defined, because
                // StartEndPoint and every request method look it up by that name through Script.
                _v8Engine.Execute(JsContent);

                // Runs after the user script, so these global definitions replace any setTimeout
                // or setImmediate the script declared itself. They forward at most six extra
                // arguments: extras beyond six are dropped, and missing ones arrive as undefined.
                _v8Engine.Execute(
@"setTimeout = function(func, milliSecond, param1, param2, param3, param4, param5, param6 )
                                            {
                                                ServiceBus.SetTimeout(func, milliSecond, param1, param2, param3, param4, param5, param6);
                                            };
                                            setImmediate = function(func, param1, param2, param3, param4, param5, param6 )
                                            {
                                                ServiceBus.SetImmediate(func, param1, param2, param3, param4, param5, param6);
                                            };");

                // Also runs after the user script, so the log helpers exist for functions the
                // script invokes later but not for its top-level code during loading.
                EnableConsoleCallBacksFromJavaScript();

                isJsLoadSucceeded = true;
            }
            catch (ScriptEngineException e)
            {
                // Only a hash of the script text is logged, not the text itself.
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed to Load - " + jsFilePath + " -JsContent hash is - " + JsContent.GetHashCode());
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                ServiceFailureEvents.OnScriptLoadFailed(this, new ScriptLoadFailedEventArgs { ScriptError = e.ErrorDetails, ErrorSource = _serviceName });

                throw;

            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in loading - " + jsFilePath + " -JsContent hash is - " + JsContent.GetHashCode());
                Logger.Error(e);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

                throw;
            }
            finally
            {
                // Runs after either catch has rethrown, so a failed load always releases the
                // engine before the exception reaches the caller. Dispose also marks the instance
                // disposed and suppresses finalization.
                if (!isJsLoadSucceeded)
                {
                    Logger.Info("EmbeddedJavaScriptRequestHandler : Disposing V8 engine");
                    Dispose();
                }
            }
        }

        /// <summary>
        /// log passes the message alone, while each other helper passes a level string first; note
        /// that the warning level is spelled 'WARNING', not 'WARN'.
        /// </summary>
        private void EnableConsoleCallBacksFromJavaScript()
        {
            _v8Engine.Execute(@"var log = function(message)
                                        { 
                                            consoleController.log(message);
                                        };
                                   var logTrace = function(message)
                                        { 
                                            consoleController.log('TRACE', message);
                                        };
                                   var logDebug = function(message)
                                        { 
                                            consoleController.log('DEBUG', message);
                                        };
                                   var logInfo = function(message)
                                        { 
                                            consoleController.log('INFO', message);
                                        };
                                   var logWarn = function(message)
                                        { 
                                            consoleController.log('WARNING', message);
                                        };
                                   var logError = function(message)
                                        { 
                                            consoleController.log('ERROR', message);
                                        };
                                   var logFatal = function(message)
                                        { 
                                            consoleController.log('FATAL', message);
                                        };");
        }

        /// <summary>
        /// Unlike the request methods, failures here are rethrown after logging and the event, so
        /// the caller learns that the endpoint did not start.
        /// </summary>
        public void StartEndPoint(string endpointUri, string config)
        {
            Logger.Trace(string.Format("JavaScriptService StartEndPoint() : endpointUri - {0} , config - {1}", endpointUri, config));
            try
            {
                _v8Engine.Script.ServiceBusRequestHandler.startEndPoint(endpointUri, config);
            }
            catch (ScriptEngineException e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed to StartEndPoint for " + _jsFilePath);
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                ServiceFailureEvents.OnScriptExecuteFailed(this, new ScriptExecuteFailedEventArgs { ScriptError = e.ErrorDetails, ScriptMethod = "StartEndPoint", ErrorSource = _serviceName });

                throw;
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in StartEndPoint - " + _jsFilePath);
                Logger.Error(e);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

                throw;
            }
        }

        /// <summary>
        /// Never throws for script or runtime errors. On success it returns the script's result; on
        /// failure it returns BuildErrorJson output built from ErrorDetails or the exception
        /// message, after logging and raising the matching event.
        /// </summary>
        public override string syncGET(string headers, string resource)
        {
            Logger.Trace(string.Format("JavaScriptService syncGET() : headers - {0} , resource - {1}", headers, resource));
            string responseStr = "";
            try
            {
                responseStr = _v8Engine.Script.ServiceBusRequestHandler.syncGET(headers, resource);
            }
            catch (ScriptEngineException e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed in syncGET for " + _jsFilePath);
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                responseStr = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.ErrorDetails);

                ServiceFailureEvents.OnScriptExecuteFailed(this, new ScriptExecuteFailedEventArgs { ScriptError = e.ErrorDetails, ScriptMethod = "syncGET", ErrorSource = _serviceName });
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in syncGET - " + _jsFilePath);
                Logger.Error(e);

                responseStr = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.Message);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });
            }

            return responseStr;
        }

        /// <summary>
        /// The script is expected to answer later through responseHandlerId. If the call itself
        /// fails, error JSON is sent to that same handler right away, before the failure event is
        /// raised, so the waiting caller still gets a response.
        /// </summary>
        public override void asyncGET(string headers, string resource, string responseHandlerId)
        {
            Logger.Trace("JavaScriptService AsyncGet() : handlerId - " + responseHandlerId);
            try
            {
                _v8Engine.Script.ServiceBusRequestHandler.asyncGET(headers, resource, responseHandlerId);
            }
            catch (ScriptEngineException e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed in asyncGET for " + _jsFilePath);
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                string errorMessage = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.ErrorDetails);

                // Completes the pending request with the error instead of leaving the handler
                // waiting.
                ServiceBus.InvokeResponseHandler(responseHandlerId, errorMessage);

                ServiceFailureEvents.OnScriptExecuteFailed(this, new ScriptExecuteFailedEventArgs { ScriptError = e.ErrorDetails, ScriptMethod = "asyncGET", ErrorSource = _serviceName });
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in asyncGET - " + _jsFilePath);
                Logger.Error(e);

                string errorMessage = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.Message);
                
                ServiceBus.InvokeResponseHandler(responseHandlerId, errorMessage);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

            }
        }

        /// <summary>
        /// Same pattern as syncGET, but without the trace log, so request content is never written
        /// to the trace.
        /// </summary>
        public override string syncPOST(string headers, string resource, string content)
        {
            string responseStr = "";
            try
            {
                responseStr = _v8Engine.Script.ServiceBusRequestHandler.syncPOST(headers, resource, content);
            }
            catch (ScriptEngineException e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed in syncPOST for " + _jsFilePath);
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                responseStr = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.ErrorDetails);

                ServiceFailureEvents.OnScriptExecuteFailed(this, new ScriptExecuteFailedEventArgs { ScriptError = e.ErrorDetails, ScriptMethod = "syncPOST", ErrorSource = _serviceName });
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in syncPOST - " + _jsFilePath);
                Logger.Error(e);

                responseStr = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.Message);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

            }

            return responseStr;
        }

        /// <summary>
        /// Same pattern as asyncGET with content forwarded. A failure delivers error JSON to
        /// responseHandlerId, and the event names asyncPOST as the script method.
        /// </summary>
        public override void asyncPOST(string headers, string resource, string content, string responseHandlerId)
        {
            Logger.Trace("JavaScriptService AsyncPOST() : handlerId - " + responseHandlerId);
            try
            {
                _v8Engine.Script.ServiceBusRequestHandler.asyncPOST(headers, resource, content, responseHandlerId);
            }
            catch (ScriptEngineException e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed in asyncPOST for " + _jsFilePath);
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                string errorMessage = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.ErrorDetails);

                ServiceBus.InvokeResponseHandler(responseHandlerId, errorMessage);

                ServiceFailureEvents.OnScriptExecuteFailed(this, new ScriptExecuteFailedEventArgs { ScriptError = e.ErrorDetails, ScriptMethod = "asyncPOST", ErrorSource = _serviceName });
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in asyncPOST - " + _jsFilePath);
                Logger.Error(e);

                string errorMessage = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.Message);

                ServiceBus.InvokeResponseHandler(responseHandlerId, errorMessage);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

            }
        }

        /// <summary>
        /// Same pattern as asyncGET, routed to the script's asyncDELETE; failures are reported to
        /// responseHandlerId as error JSON.
        /// </summary>
        public override void asyncDELETE(string headers, string resource, string responseHandlerId)
        {
            Logger.Trace("JavaScriptService AsyncDELETE() : handlerId - " + responseHandlerId);
            try
            {
                _v8Engine.Script.ServiceBusRequestHandler.asyncDELETE(headers, resource, responseHandlerId);
            }
            catch (ScriptEngineException e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed in asyncDELETE for " + _jsFilePath);
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                string errorMessage = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.ErrorDetails);

                ServiceBus.InvokeResponseHandler(responseHandlerId, errorMessage);

                ServiceFailureEvents.OnScriptExecuteFailed(this, new ScriptExecuteFailedEventArgs { ScriptError = e.ErrorDetails, ScriptMethod = "asyncDELETE", ErrorSource = _serviceName });
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in asyncDELETE - " + _jsFilePath);
                Logger.Error(e);

                string errorMessage = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.Message);

                ServiceBus.InvokeResponseHandler(responseHandlerId, errorMessage);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

            }
        }

        /// <summary>
        /// Same pattern as asyncPOST, routed to the script's asyncPUT with the request content.
        /// </summary>
        public override void asyncPUT(string headers, string resource, string content, string responseHandlerId)
        {
            Logger.Trace("JavaScriptService AsyncPUT() : handlerId - " + responseHandlerId);
            try
            {
                _v8Engine.Script.ServiceBusRequestHandler.asyncPUT(headers, resource, content, responseHandlerId);
            }
            catch (ScriptEngineException e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed in asyncPUT for " + _jsFilePath);
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                string errorMessage = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.ErrorDetails);

                ServiceBus.InvokeResponseHandler(responseHandlerId, errorMessage);

                ServiceFailureEvents.OnScriptExecuteFailed(this, new ScriptExecuteFailedEventArgs { ScriptError = e.ErrorDetails, ScriptMethod = "asyncPUT", ErrorSource = _serviceName });
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in asyncPUT - " + _jsFilePath);
                Logger.Error(e);

                string errorMessage = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.Message);

                ServiceBus.InvokeResponseHandler(responseHandlerId, errorMessage);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

            }
        }

        /// <summary>
        /// Same pattern as syncGET, returning either the script's asyncDELETE counterpart result
        /// from syncDELETE or error JSON; it never rethrows.
        /// </summary>
        public override string syncDELETE(string headers, string resource)
        {
            Logger.Trace(string.Format("JavaScriptService syncDELETE() : headers - {0} , resource - {1}", headers, resource));
            string responseStr = "";
            try
            {
                responseStr = _v8Engine.Script.ServiceBusRequestHandler.syncDELETE(headers, resource);
            }
            catch (ScriptEngineException e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed in syncDELETE for " + _jsFilePath);
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                responseStr = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.ErrorDetails);

                ServiceFailureEvents.OnScriptExecuteFailed(this, new ScriptExecuteFailedEventArgs { ScriptError = e.ErrorDetails, ScriptMethod = "syncDELETE", ErrorSource = _serviceName });
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in syncDELETE - " + _jsFilePath);
                Logger.Error(e);

                responseStr = new ErrorJsonResponse().BuildErrorJson(_serviceName,e.Message);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

            }
            return responseStr;
        }

        /// <summary>
        /// Same pattern as syncPOST, with no trace log; it returns the script's syncPUT result or
        /// error JSON.
        /// </summary>
        public override string syncPUT(string headers, string resource,string content)
        {
            string responseStr = "";
            try
            {
                responseStr = _v8Engine.Script.ServiceBusRequestHandler.syncPUT(headers, resource, content);
            }
            catch (ScriptEngineException e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Failed in syncPUT for " + _jsFilePath);
                Logger.Error(e.ErrorDetails);
                Logger.Error(e);

                responseStr = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.ErrorDetails);

                ServiceFailureEvents.OnScriptExecuteFailed(this, new ScriptExecuteFailedEventArgs { ScriptError = e.ErrorDetails, ScriptMethod = "syncPUT", ErrorSource = _serviceName });
            }
            catch (Exception e)
            {
                Logger.Error("EmbeddedJavaScriptRequestHandler: Unknown failure in syncPUT - " + _jsFilePath);
                Logger.Error(e);

                responseStr = new ErrorJsonResponse().BuildErrorJson(_serviceName, e.Message);

                ServiceFailureEvents.OnUnknownFailure(this, new UnknownFailureEventArgs { Message = e.Message, ErrorSource = _serviceName });

            }
            return responseStr;
        }

        #region IDisposable Interface

        /// <summary>
        /// Set before the engine is released, so later calls do nothing even if _v8Engine.Dispose
        /// threw on the first attempt. This covers a second Dispose, the finalizer, and the Dispose
        /// already made by a failed Init.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// Both the explicit and finalizer paths release the engine the same way, and any exception
        /// from the engine's Dispose is logged and swallowed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                isDisposed = true;
                try
                {
                    if (_v8Engine != null)
                    {
                        // The field is cleared after disposal so the null check guards against
                        // releasing the engine twice.
                        _v8Engine.Dispose();
                        _v8Engine = null;
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("EmbeddedJavaScriptRequestHandler.Dispose() failed with exception : " + e);
                }
            }

        }

        /// <summary>
        /// Releases the engine and suppresses finalization, so the finalizer below never runs for
        /// an instance disposed this way.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called, releasing the engine on the finalizer thread.
        /// </summary>
        ~EmbeddedJavaScriptRequestHandler()
        {
            this.Dispose(false);
        }

        #endregion IDisposable Interface

    }
}
