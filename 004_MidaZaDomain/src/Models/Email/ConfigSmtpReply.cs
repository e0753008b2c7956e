/*
 * Holds reply-address settings, one entry per manager type, and looks up the entry whose GestaoCrm
 * flag matches the caller's.
 */
using System.Collections.Generic;
using System.Linq;
using MidaZa.Domain.Models.SystemManager;

namespace MidaZa.Domain.Models.Email
{
    public class ConfigSmtpReply
    {
        public IEnumerable<ConfigSmtpReplyData> ConfigSmtpReplyData { get; set; }

        /// <summary>
        /// Returns the first entry that matches, or null when none does. FirstOrDefault throws if
        /// the ConfigSmtpReplyData collection itself is null.
        /// </summary>
        public ConfigSmtpReplyData GetConfigSmtpReplyData(
            bool gestaoCrm) => ConfigSmtpReplyData.FirstOrDefault(x => x.GestaoCrm == gestaoCrm);
    }

    public class ConfigSmtpReplyData : ManagerType
    {
        public string ReplyEmail { get; set; }
        public string ReplyName { get; set; }
    }
}
