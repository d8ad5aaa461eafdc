// A service script as EmbeddedJavaScriptRequestHandler loads it.
var ServiceBusRequestHandler = {
    config: null,
    startEndPoint: function (uri, config) {
        this.config = JSON.parse(config);
        console.log('started ' + uri);
    },
    syncGET: function (headers, resource) {
        if (resource === 'fail') {
            throw new Error('no such resource');
        }
        return JSON.stringify({ name: this.config.name, resource: resource });
    },
    syncPOST: function (headers, resource, content) {
        // Asks another endpoint on the bus and answers with its reply.
        return 'relayed:' + ServiceBus.syncGET(resource, headers, content);
    },
    asyncGET: function (headers, resource, id) {
        setTimeout(function (text) { ServiceBus.invokeResponseHandler(id, text + resource); }, 20, 'later:');
    },
    asyncPOST: function (headers, resource, content, id) {
        // Calls another endpoint asynchronously, then answers once its reply arrives.
        ServiceBus.asyncGET(resource, headers, content, function (reply) {
            setImmediate(function () { ServiceBus.invokeResponseHandler(id, 'posted:' + reply); });
        });
    }
};
