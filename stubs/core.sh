#!/usr/bin/env bash
# Stand-in for the core server (the real core is not part of this project).
# Listens on the module's core port and joins this terminal to the link: each line typed here
# goes to AlertNurses.exe, each line it sends is printed. Lines: TYPE|ID|ACTION|name<value>,...
# e.g. ALERT_NURSES|1|SETUP|name<Ward 1>,setting<BASE64 OF ModuleSetting XML>
#      ALERT_NURSES|1|DELETE|
exec socat STDIO,crlf TCP-LISTEN:2196,reuseaddr
