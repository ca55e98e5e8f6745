#!/usr/bin/env bash
# Writes local.config: the appSettings that depend on where this site lies.
site=$(cd "$(dirname "$0")" && pwd)
cat > "$site/local.config" <<END
<appSettings>
  <add key="RootLocalPath" value="$site" />
</appSettings>
END
