-- The local XMPP server for runs and tests; xmpp/start puts its folder in place of @DATA@.
run_as_root = true
data_path = "@DATA@"
log = { info = "@DATA@/prosody.log" }
interfaces = { "127.0.0.1" }
c2s_ports = { 5222 }
modules_enabled = { "roster", "saslauth", "tls", "disco", "register" }
modules_disabled = { "s2s" }
authentication = "internal_plain"
storage = "internal"
allow_registration = true
min_seconds_between_registrations = 0
registration_whitelist = { "127.0.0.1" }
ssl = { key = "@DATA@/localhost.key", certificate = "@DATA@/localhost.crt" }
certificates = "@DATA@"

VirtualHost "localhost"

Component "conference.localhost" "muc"
