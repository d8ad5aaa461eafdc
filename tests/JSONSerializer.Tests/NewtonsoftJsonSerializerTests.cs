/*
 * Exercises the serializer that the JsonSerializer factory returns for SerializerType.Newtonsoft.
 * The tests deserialize JSON into model interfaces and serialize it back, check that every listed
 * interface gets a concrete model, and check how unknown types and malformed input are handled.
 * They also cover the dictionary-to-JSON and value-parsing helpers. Each test gets its serializer
 * through the Serializer property and keeps no state between tests.
 */
using System;
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Config;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Serializer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JSONSerializer.Tests
{
    public class NewtonsoftJsonSerializerTests
    {
        /// <summary>
        /// A view with a group nested inside a group, so the round trip can reach the inner group's
        /// id and title asset through the list in "groups".
        /// </summary>
        const string ViewJson = @"{ ""status"": ""OK"", ""message"": ""screen"",
            ""data"": { ""type"": ""group"", ""value"": ""v"",
                ""groupInfo"": { ""id"": ""g1"", ""type"": ""page"", ""title"": { ""asset"": ""Income"" },
                    ""groups"": [ { ""id"": ""g2"", ""title"": { ""asset"": ""Wages"" } } ] } } }";

        /// <summary>
        /// A property, not a field, so each use asks the factory again and no instance is kept by
        /// the class.
        /// </summary>
        static IJsonSerializer Serializer => JsonSerializer.GetSerializer(SerializerType.Newtonsoft);

        [Fact]
        public void ViewDefinitionRoundTrips()
        {
            // Checks only that BestAvailable yields some IJsonSerializer, not which implementation
            // it picks.
            Assert.IsAssignableFrom<IJsonSerializer>(JsonSerializer.GetSerializer(SerializerType.BestAvailable));

            // DeserializeInto takes the target as a Type and returns object, so the result must be
            // cast; the interface type decides which concrete model is built.
            var view = (IViewDefinition)Serializer.DeserializeInto(typeof(IViewDefinition), ViewJson);
            Assert.Equal("OK", view.Status);
            Assert.Equal("g1", view.Data.GroupInfo.Id);
            Assert.Equal("Income", view.Data.GroupInfo.Title.Asset);
            Assert.Equal("Wages", view.Data.GroupInfo.Groups[0].Title.Asset);

            // The serialized text is parsed again rather than compared as a string, so key order
            // and whitespace do not affect the result.
            var written = JObject.Parse(Serializer.Serialize(view));
            Assert.Equal("screen", (string)written["message"]);
            Assert.Equal("g2", (string)written["data"]["groupInfo"]["groups"][0]["id"]);
        }

        /// <summary>
        /// Each interface is deserialized from an empty object "{}", so the mapping from interface
        /// to model must work even when no properties are present.
        /// </summary>
        [Theory]
        [InlineData(typeof(IResultTextAsset))]
        [InlineData(typeof(IInputAsset))]
        [InlineData(typeof(ITextAsset))]
        [InlineData(typeof(ILabelAsset))]
        [InlineData(typeof(IListAsset))]
        [InlineData(typeof(IImageAsset))]
        [InlineData(typeof(IChoiceAsset))]
        [InlineData(typeof(IMultiselectAsset))]
        [InlineData(typeof(IMultiInputAsset))]
        [InlineData(typeof(ICompositeAsset))]
        [InlineData(typeof(IDistinctionAsset))]
        [InlineData(typeof(ICollectionAsset))]
        [InlineData(typeof(ISplashCollectionAsset))]
        [InlineData(typeof(ITabularDataAsset))]
        [InlineData(typeof(IVideoAsset))]
        [InlineData(typeof(IFieldCollectionAsset))]
        [InlineData(typeof(ISimpleTextAsset))]
        [InlineData(typeof(INavigationActionResult))]
        [InlineData(typeof(IDataType))]
        [InlineData(typeof(IAction))]
        [InlineData(typeof(IGenericLayoutConfig))]
        [InlineData(typeof(IGatewayActions))]
        [InlineData(typeof(IActionAsset))]
        public void EachInterfaceGetsItsModel(Type modelInterface)
        {
            // The assertion passes when the returned object's type implements or derives from the
            // interface passed in.
            Assert.IsAssignableFrom(modelInterface, Serializer.DeserializeInto(modelInterface, "{}"));
        }

        [Fact]
        public void ADataTypeKeepsItsValidations()
        {
            // A validation whose message is itself an asset object, to show that nested lists of
            // nested objects survive deserialization.
            var dataType = (IDataType)Serializer.DeserializeInto(typeof(IDataType),
                @"{ ""validations"": [ { ""type"": ""range"", ""param"": ""1"", ""message"": { ""asset"": ""Too low"" } } ] }");
            Assert.Equal("range", dataType.Validations[0].Type);
            Assert.Equal("Too low", dataType.Validations[0].Message.Asset);
        }

        [Fact]
        public void UnknownTypesParseUntypedAndBadJsonThrows()
        {
            // string has no model behind it, so the serializer falls back to an untyped JObject.
            Assert.IsType<JObject>(Serializer.DeserializeInto(typeof(string), @"{ ""a"": 1 }"));
            // A malformed document surfaces as JsonSerializationException, both from
            // DeserializeInto and from the generic Deserialize with a truncated array.
            Assert.Throws<JsonSerializationException>(() => Serializer.DeserializeInto(typeof(IViewDefinition), "{ not json"));
            Assert.Throws<JsonSerializationException>(() => Serializer.Deserialize<Dictionary<string, int>>("[1,"));
        }

        [Fact]
        public void DictionaryAndValueHelpers()
        {
            // A null dictionary value is written as JSON null, and the key is still present.
            string json = Serializer.CreateJsonFromDictionary(new Dictionary<string, string> { { "year", "2019" }, { "form", null } });
            var parsed = (JObject)Serializer.ParseJsonForValue(json);
            Assert.Equal("2019", (string)parsed["year"]);
            Assert.Equal(JTokenType.Null, parsed["form"].Type);
            // A null dictionary gives an empty string, not "{}" and not null.
            Assert.Equal("", Serializer.CreateJsonFromDictionary(null));
        }
    }
}
