/*
 * These tests check that bad arguments are rejected and that the exception names the offending
 * parameter. No stub is started in this class, so each test depends on the manager rejecting the
 * arguments before it sends any request.
 */
using System;
using System.Collections.ObjectModel;
using SYRIVO.Sdk.Messaging.InboundCapability;
using Xunit;

namespace SYRIVO.Sdk.Tests
{
    public class ValidationTests
    {
        private readonly MessagingInboundManager manager = new MessagingInboundManager();

        [Fact]
        public void NullAndEmptyArgumentsFailBeforeAnyRequest()
        {
            Assert.Equal("recipient", Assert.Throws<ArgumentNullException>(() => manager.SendMessage((string)null, "text")).ParamName);
            Assert.Equal("messageText", Assert.Throws<ArgumentException>(() => manager.SendMessage("tel:+441", "")).ParamName);
            Assert.Equal("message", Assert.Throws<ArgumentNullException>(() => manager.SendMessage((OutboundMessage)null)).ParamName);
            Assert.Equal("keyword", Assert.Throws<ArgumentNullException>(() => manager.GetReceivedMessages(null)).ParamName);
        }

        [Fact]
        public void RecipientCollectionMustHoldOnlyNonEmptyUris()
        {
            Assert.Throws<ArgumentNullException>(() => manager.SendMessage((Collection<string>)null, "text"));
            Assert.Throws<ArgumentException>(() => manager.SendMessage(new Collection<string>(), "text"));
            // Only the second element is empty, yet the reported ParamName is the collection's own
            // parameter name, not a name for the element.
            Collection<string> recipients = new Collection<string> { "tel:+441", "" };
            Assert.Equal("recipients", Assert.Throws<ArgumentException>(() => manager.SendMessage(recipients, "text")).ParamName);
        }
    }
}
