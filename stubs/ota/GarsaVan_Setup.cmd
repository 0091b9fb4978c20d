@echo off
rem Placeholder installer served by the update server stand-in (stubs/ota): it installs nothing.
echo This placeholder update installs nothing.
pause
