// Part of the MDM server stand-in: its users, enrollments, devices, their app catalogs and command queues.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace MdmServer
{
    public sealed class MdmState
    {
        private sealed class Device
        {
            public JsonObject User;
            public JsonArray Apps;
            public readonly Queue<JsonObject> Commands = new Queue<JsonObject>();
            public readonly JsonArray Responses = new JsonArray();
        }

        private readonly JsonObject data;
        private readonly string serverUrl;
        private readonly Dictionary<string, JsonObject> enrollments = new Dictionary<string, JsonObject>();
        private readonly Dictionary<string, Device> devices = new Dictionary<string, Device>();

        public MdmState(JsonObject data, string serverUrl)
        {
            this.data = data;
            this.serverUrl = serverUrl;
        }

        private static string Text(JsonObject message, string key)
        {
            JsonNode value = message == null ? null : message[key];
            return value == null ? null : value.ToString();
        }

        private static JsonObject Reply(string type, JsonObject response)
        {
            return new JsonObject { ["MsgResponseType"] = type, ["Status"] = "Acknowledged", ["MsgVersion"] = "2.0", ["MsgResponse"] = response };
        }

        private static JsonObject Error(string type, string errorKey)
        {
            return new JsonObject { ["MsgResponseType"] = type, ["Status"] = "Error", ["MsgResponse"] = new JsonObject { ["ErrorKey"] = errorKey } };
        }

        private JsonObject FindUser(string key, string value)
        {
            return data["Users"].AsArray().Select(user => user.AsObject())
                .FirstOrDefault(user => value != null && string.Equals(Text(user, key), value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The device registration servlet: Discover, Authenticate, MdmClientDetails, RegistrationStatusUpdate.</summary>
        public JsonObject Register(JsonObject message)
        {
            lock (this)
            {
                JsonObject request = message?["MsgRequest"] as JsonObject;
                switch (Text(message, "MsgRequestType"))
                {
                    case "Discover":
                        return Discover(Text(request, "EmailAddress"));
                    case "Authenticate":
                        return Authenticate(request);
                    case "MdmClientDetails":
                        JsonObject enrolled;
                        string requestId = Text(request, "EnrollmentRequestID");
                        if (requestId == null || !enrollments.TryGetValue(requestId, out enrolled))
                        {
                            return Error("MdmClientDetailsResponse", "dc.db.mdm.not_yet_enrolled_successfully");
                        }
                        enrollments.Remove(requestId);
                        return Reply("MdmClientDetailsResponse", new JsonObject { ["UDID"] = NewDevice(enrolled) });
                    case "RegistrationStatusUpdate":
                        return RegistrationStatusUpdate(Text(request, "UDID"));
                    default:
                        return Error(Text(message, "MsgRequestType") + "Response", "dc.mdm.unknown");
                }
            }
        }

        private JsonObject Discover(string email)
        {
            JsonObject user = FindUser("Email", email);
            if (user == null)
            {
                return Error("DiscoverResponse", "dc.mdm.actionlog.enrollment.invalid_email");
            }
            var response = new JsonObject
            {
                ["IsMdmClientInstalled"] = (bool)user["Managed"],
                ["AuthMode"] = Text(user, "AuthMode"),
                ["UserName"] = Text(user, "UserName"),
                ["DomainNameList"] = (user["Domains"] ?? new JsonArray()).DeepClone(),
                ["IsLanguagePackInstalled"] = (bool)user["IsLanguagePackEnabled"],
                ["OwnedBy"] = Text(user, "OwnedBy")
            };
            if ((bool)user["Managed"])
            {
                response["ManagedDeviceID"] = Text(user, "ManagedDeviceId");
            }
            return Reply("DiscoverResponse", response);
        }

        private JsonObject Authenticate(JsonObject request)
        {
            bool appRegistration = Text(request, "RegistrationType") == "AppRegistration";
            JsonObject user = appRegistration ? FindUser("ManagedDeviceId", Text(request, "ManagedDeviceID")) : FindUser("Email", Text(request, "EmailAddress"));
            if (user == null)
            {
                return Error("AuthenticateResponse", "dc.mdm.actionlog.enrollment.invalid_email");
            }

            string mode = Text(user, "AuthMode");
            if (mode != "ActiveDirectory" && Text(request, "OTPPassword") != Text(user, "Otp"))
            {
                return Error("AuthenticateResponse", "dc.mdm.enroll.otp_val_failed");
            }
            if (mode != "OTP" && !appRegistration &&
                (Text(request, "UserName") != Text(user, "AdUser") || Text(request, "ADPassword") != Text(user, "AdPassword") ||
                 !user["Domains"].AsArray().Any(domain => string.Equals(domain.ToString(), Text(request, "DomainName"), StringComparison.OrdinalIgnoreCase))))
            {
                return Error("AuthenticateResponse", "dc.mdm.enroll.ad_val_failed");
            }

            if (appRegistration)
            {
                return Reply("AuthenticateResponse", new JsonObject { ["UDID"] = NewDevice(user) });
            }
            string requestId = Guid.NewGuid().ToString("N");
            enrollments[requestId] = user;
            return Reply("AuthenticateResponse", new JsonObject
            {
                ["EnrollmentRequestID"] = requestId,
                ["CustomerID"] = "1",
                ["MDMClientToken"] = requestId.Substring(0, 8).ToUpperInvariant(),
                ["ServerPath"] = serverUrl + "/EnrollmentServer/Discovery.svc"
            });
        }

        private string NewDevice(JsonObject user)
        {
            string udid = Guid.NewGuid().ToString();
            devices[udid] = new Device { User = user, Apps = data["Apps"].DeepClone().AsArray() };
            return udid;
        }

        private JsonObject RegistrationStatusUpdate(string udid)
        {
            Device device;
            if (udid == null || !devices.TryGetValue(udid, out device))
            {
                return Error("ResgistrationStatusUpdateResponse", "dc.db.mdm.not_yet_enrolled_successfully");
            }
            bool languagePack = (bool)device.User["IsLanguagePackEnabled"];
            Enqueue(device, "AppNotificationCredential", new JsonObject());
            Enqueue(device, "SyncAgentSettings", data["Agent"].DeepClone().AsObject());
            Enqueue(device, "LanguageLicense", new JsonObject { ["IsLanguagePackEnabled"] = languagePack });
            Enqueue(device, "AppCatalogSummary", Catalog(device));
            return Reply("ResgistrationStatusUpdateResponse", new JsonObject { ["IsLanguagePackEnabled"] = languagePack });
        }

        /// <summary>The device's catalog and its summary: the counts by status and by category.</summary>
        private static JsonObject Catalog(Device device)
        {
            var apps = device.Apps.Select(app => app.AsObject()).ToList();
            int installed = apps.Count(app => Text(app, "AppStatus") == "Installed");
            var categories = new JsonArray();
            foreach (var category in apps.GroupBy(app => Text(app, "AppCategoryKey")))
            {
                categories.Add(new JsonObject
                {
                    ["CategoryName"] = Text(category.First(), "AppCategory"),
                    ["CategoryAppCount"] = category.Count(),
                    ["CategoryKey"] = category.Key
                });
            }
            return new JsonObject
            {
                ["ManagedApps"] = device.Apps.DeepClone(),
                ["AppCatalogSummary"] = new JsonObject
                {
                    ["AppStatus"] = new JsonObject { ["Installed"] = installed, ["YetToInstall"] = apps.Count - installed },
                    ["AppCategory"] = categories
                }
            };
        }

        private static JsonObject Enqueue(Device device, string requestType, JsonObject requestData)
        {
            var command = new JsonObject
            {
                ["CommandUUID"] = Guid.NewGuid().ToString(),
                ["CommandVersion"] = "2.0",
                ["Command"] = new JsonObject { ["RequestType"] = requestType, ["RequestData"] = requestData }
            };
            device.Commands.Enqueue(command);
            return command;
        }

        /// <summary>The command servlet: keeps a command response, answers the device's next command or {}.</summary>
        public JsonObject NextCommand(JsonObject message)
        {
            lock (this)
            {
                Device device;
                if (!devices.TryGetValue(Text(message, "UDID") ?? string.Empty, out device))
                {
                    return new JsonObject();
                }
                if (message.ContainsKey("CommandUUID"))
                {
                    device.Responses.Add(message.DeepClone());
                }
                return device.Commands.Count > 0 ? device.Commands.Dequeue() : new JsonObject();
            }
        }

        /// <summary>The app catalog servlet: an install or update marks the app installed and queues SyncAppCatalog.</summary>
        public JsonObject InstallApplication(JsonObject message)
        {
            lock (this)
            {
                string type = Text(message, "MsgRequestType");
                Device device;
                devices.TryGetValue(Text(message, "UDID") ?? string.Empty, out device);
                JsonObject app = device?.Apps.Select(node => node.AsObject())
                    .FirstOrDefault(node => Text(node, "AppId") == Text(message?["MsgRequest"] as JsonObject, "AppId"));
                if (app == null || (type != "InstallApplication" && type != "UpdateApplication"))
                {
                    return Error(type + "Response", "dc.mdm.unknown");
                }
                app["AppStatus"] = "Installed";
                app["IsInstalled"] = true;
                Enqueue(device, "SyncAppCatalog", Catalog(device));
                return Reply(type + "Response", new JsonObject { ["AppId"] = Text(app, "AppId") });
            }
        }

        /// <summary>The devices registered so far, with their users.</summary>
        public JsonArray Devices()
        {
            lock (this)
            {
                return new JsonArray(devices.Select(pair => (JsonNode)new JsonObject { ["UDID"] = pair.Key, ["Email"] = Text(pair.Value.User, "Email") }).ToArray());
            }
        }

        /// <summary>Queues a command for a device; null for an unknown device.</summary>
        public JsonObject Queue(string udid, string requestType, JsonObject requestData)
        {
            lock (this)
            {
                Device device;
                return devices.TryGetValue(udid, out device) ? Enqueue(device, requestType, requestData ?? new JsonObject()).DeepClone().AsObject() : null;
            }
        }

        /// <summary>The command responses a device sent; null for an unknown device.</summary>
        public JsonArray Responses(string udid)
        {
            lock (this)
            {
                Device device;
                return devices.TryGetValue(udid, out device) ? device.Responses.DeepClone().AsArray() : null;
            }
        }
    }
}
