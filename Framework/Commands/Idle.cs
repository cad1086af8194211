/*
 * Builds the idle-status message a Windows Phone native agent sends and turns it into JSON text.
 * Both constructors preset the status, agent type and command version "2.0"; the UDID comes from
 * the second constructor or the UDID property. ToString gathers the four fields into a dictionary
 * and serializes it with Json.NET.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Framework.Commands
{
	public class Idle
	{
		private Dictionary <string, object> message;
		private string status, udid, commandVersion, agentType;
		public Idle ()
		{
			this.status = Constants.CommonConstants.IdleStatus;
			this.agentType = Constants.CommonConstants.WindowsPhoneNativeApp;
			this.commandVersion = "2.0";
		}
		public Idle (string udid)
		{
			this.status = Constants.CommonConstants.IdleStatus;
			this.agentType = Constants.CommonConstants.WindowsPhoneNativeApp;
			this.commandVersion = "2.0";
			this.udid = udid;
		}
		public string UDID {
			get {
				return this.udid;
			}
			set {
				this.udid = value;
			}
		}
		public string CommandVersion {
			get {
				return this.commandVersion;
			}
			set {
				this.commandVersion = value;
			}
		}

		public override string ToString ()
		{
			// A new dictionary on each call keeps Add from throwing on duplicate keys when
			// ToString runs more than once; an unset UDID is serialized as a JSON null.
			this.message = new Dictionary<string, object> ();
			this.message.Add (Constants.CommonConstants.Status, this.status);
			this.message.Add (Constants.CommonConstants.Udid, this.udid);
			this.message.Add ("CommandVersion", this.commandVersion);
			this.message.Add (Constants.CommonConstants.AgentType, this.agentType);
			return JsonConvert.SerializeObject (this.message);
		}
	}
}
