#!/bin/sh
# Stand-in, for the tests on Linux, for the Windows shell and the Windows programs that TaskbarTool
# starts by name (explorer.exe, taskmgr.exe, ncpa.cpl, and cmd.exe running RestartExplorer.bat or
# config.bat). Each of those names is a link to this file. It starts nothing: it appends the name it
# was started as to started.log in its working directory.
basename "$0" >> started.log
