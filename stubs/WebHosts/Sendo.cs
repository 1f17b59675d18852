// Stand-in for the Sendo shop API call of the program's Sendo channel (written from its caller,
// SendoFactory.GetToken): POST /authentication with a password grant, the app key as user name and
// the app secret as password, answered with an access token or an error.
//   base address: RestUrl http://127.0.0.1:PORT/sendo/shop
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace WebHostsStandIn
{
    sealed class Sendo
    {
        private readonly Accounts accounts;

        public Sendo(Accounts accounts)
        {
            this.accounts = accounts;
        }

        public void Handle(Exchange ex)
        {
            if (ex.Path != "shop/authentication" || ex.Method != "POST")
            {
                ex.Text(404, "application/json", new JsonObject { ["error"] = "not_found" }.ToJsonString());
                return;
            }
            Dictionary<string, string> form = ex.Form();
            if (form.GetValueOrDefault("grant_type") != "password")
                ex.Text(400, "application/json", new JsonObject { ["error"] = "unsupported_grant_type" }.ToJsonString());
            else if (form.GetValueOrDefault("username") != accounts.AppKey || form.GetValueOrDefault("password") != accounts.AppSecret)
                ex.Text(400, "application/json", new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Sai app key hoặc app secret" }.ToJsonString());
            else
                ex.Text(200, "application/json", new JsonObject
                {
                    ["access_token"] = Guid.NewGuid().ToString("N"), ["token_type"] = "bearer", ["expires_in"] = 86400,
                }.ToJsonString());
        }
    }
}
