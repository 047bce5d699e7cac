//   This code file is created by Codegeneration tool. DO NOT EDIT.
// </auto-generated>

using System;
using Service;
using DALRITRO.Client;
using Gen;

namespace Gen {

    public class ExternalLinkService {
        private readonly UserClient _client;

        public ExternalLinkService(UserClient client) {
            this._client = client;
        }

        public Async<FExternalLink> GetExternalLink(String url) {
            return new Async<FExternalLink>(_client, "ExternalLinkService", "getExternalLink", new object[] {url});
        }

        public Async<FUploadUrl> GetUploadUrl(long fileSize) {
            return new Async<FUploadUrl>(_client, "ExternalLinkService", "getUploadUrl", new object[] {fileSize});
        }

    }
}
