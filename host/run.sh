#!/usr/bin/env bash
# 启动/停止/测试 MES 后端：
#   bash host/run.sh start   MariaDB、stubs/ 的替身服务器、fastcgi-mono-server4 和 nginx
#                            （药盒产线替身的设备状态在 .run/pillbox-line.txt，删去该文件即产线停机）
#   bash host/run.sh stop    全部停止
#   bash host/run.sh test    编译全部、启动、运行全部测试、停止
set -eu
ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN=$ROOT/.run
# 代码里的 D:\MESProject\... 路径在 Mono 下是相对路径（整串为一个目录名），落在 $ROOT 下；
# 不设 MONO_IOMAP：它只让 FileStream 把 \ 换成 /，与 Directory 不一致
cd "$ROOT"
PORT=${MES_PORT:-8080}
FCGI_PORT=9000
DB_PORT=3307
mkdir -p "$RUN"

db_start() {
  local data=$RUN/db
  if [ ! -d "$data/mysql" ]; then
    mariadb-install-db --no-defaults --user=root --datadir="$data" --auth-root-authentication-method=normal > "$RUN/db-install.log" 2>&1
  fi
  mariadbd --no-defaults --user=root --datadir="$data" --socket="$RUN/db.sock" --pid-file="$RUN/db.pid" \
    --bind-address=127.0.0.1 --port=$DB_PORT --sql-mode=MSSQL,STRICT_TRANS_TABLES \
    --old-mode=UTF8_IS_UTF8MB3,NO_NULL_COLLATION_IDS --character-set-server=utf8mb4 \
    --innodb-flush-log-at-trx-commit=2 --innodb-doublewrite=0 \
    > "$RUN/db.log" 2>&1 < /dev/null &
  for i in $(seq 60); do
    mariadb -S "$RUN/db.sock" -uroot -e "SELECT 1" > /dev/null 2>&1 && break
    sleep 1
  done
  # 不计 Note（如时间的小数秒被截去）：MySql.Data 6.9 读不了 MariaDB 的 utf8mb3 警告文本
  mariadb -S "$RUN/db.sock" -uroot <<SQL
SET GLOBAL sql_notes = 0;
DROP DATABASE IF EXISTS MES;
CREATE DATABASE MES;
CREATE USER IF NOT EXISTS 'mes'@'localhost' IDENTIFIED BY 'mes';
CREATE USER IF NOT EXISTS 'mes'@'%' IDENTIFIED BY 'mes';
GRANT ALL ON MES.* TO 'mes'@'localhost';
GRANT ALL ON MES.* TO 'mes'@'%';
SQL
  mariadb -S "$RUN/db.sock" -uroot MES < "$ROOT/src/App_Data/MES.sql"
  mariadb -S "$RUN/db.sock" -uroot MES < "$ROOT/stubs/SqlServerCatalog/SqlServerCatalog.sql"
}

# DataHub OPC UA服务器的替身（stubs/OpcUa），地址取自 Web.config 的 DataHubServerUri
datahub_start() {
  local uri
  uri=$(sed -n 's/.*key="DataHubServerUri" value="\([^"]*\)".*/\1/p' "$ROOT/src/Web.config")
  [ -n "$uri" ] || return 0
  setsid mono "$ROOT/stubs/OpcUa/DataHubServer/bin/Debug/net48/DataHubServer.exe" "$uri" > "$RUN/datahub.log" 2>&1 < /dev/null &
  echo $! > "$RUN/datahub.pid"
}

# 双网摆渡中"Web服务器"一侧（DBServerEnable=true）的第二个实例：只含 StreamTransferService，
# 端口 PORT+1，工作目录 .run/webserver；数据库备份从本机实例（数据库服务器一侧）取得
webserver_start() {
  local web=$RUN/webserver
  rm -rf "$web"; mkdir -p "$web/Services"
  ln -s "$ROOT/src/bin" "$web/bin"
  ln -s "$ROOT/src/Services/StreamTransferService.svc" "$web/Services/StreamTransferService.svc"
  sed -e 's|key="DBServerEnable" value="[^"]*"|key="DBServerEnable" value="true"|' \
    -e "s|127.0.0.1:8080/Services/StreamTransferService.svc|127.0.0.1:$PORT/Services/StreamTransferService.svc|" \
    "$ROOT/src/Web.config" > "$web/Web.config"
  cd "$web"
  setsid fastcgi-mono-server4 --applications=/:"$web" --socket=tcp:127.0.0.1:$((FCGI_PORT + 1)) \
    > "$RUN/fastcgi-webserver.log" 2>&1 < /dev/null &
  echo $! > "$RUN/fastcgi-webserver.pid"
  cd "$ROOT"
}

start() {
  db_start
  # 文件库中单元任务文件与结果文件的目录
  mkdir -p "$ROOT/src/Desktop/Files/USER_UNIT_TASK_FILE" "$ROOT/src/Desktop/Files/USER_UNIT_TASK_RST_FILE"
  # PDM工艺文件导入(CustomEntitiesDataService.ImportPDMRouteFile)读取的目录
  mkdir -p "$ROOT"/'D:\MESProject\INTF_PDM\TibcoFile'
  # 替身TIBCO总线：收到的消息存于 .run/tibco/
  rm -rf "$RUN/tibco"
  setsid mono "$ROOT/stubs/TibcoBus/bin/TibcoBus.exe" 8090 "$RUN/tibco" \
    "$(sed -n 's/.*key="TIBCO_ERP_FUNC_ID" value="\([^"]*\)".*/\1/p' "$ROOT/src/Web.config")" \
    > "$RUN/tibco.log" 2>&1 < /dev/null &
  echo $! > "$RUN/tibco.pid"
  cp "$ROOT/stubs/PillBoxLine/equipment.txt" "$RUN/pillbox-line.txt"
  setsid mono "$ROOT/stubs/PillBoxLine/bin/PillBoxLine.exe" "$RUN/pillbox-line.txt" > "$RUN/pillbox-line.log" 2>&1 < /dev/null &
  echo $! > "$RUN/pillbox-line.pid"
  datahub_start
  sed -e "s|@RUN@|$RUN|g" -e "s|@ROOT@|$ROOT|g" -e "s|@PORT@|$PORT|g" -e "s|@FCGI_PORT@|$FCGI_PORT|g" \
    -e "s|@WEB_PORT@|$((PORT + 1))|g" -e "s|@WEB_FCGI_PORT@|$((FCGI_PORT + 1))|g" \
    "$ROOT/host/nginx.conf" > "$RUN/nginx.conf"
  setsid fastcgi-mono-server4 --applications=/:"$ROOT/src" \
    --socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 < /dev/null &
  echo $! > "$RUN/fastcgi.pid"
  webserver_start
  nginx -c "$RUN/nginx.conf" -p "$RUN"
  for i in $(seq 60); do
    curl -sf -m 60 -o /dev/null "http://127.0.0.1:$PORT/Services/CaAuthService.asmx" && break
    sleep 1
  done
  echo "MES back end: http://127.0.0.1:$PORT/"
}

stop() {
  [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s stop 2> /dev/null || true
  [ -f "$RUN/fastcgi.pid" ] && kill -- -"$(cat "$RUN/fastcgi.pid")" 2> /dev/null || true
  [ -f "$RUN/fastcgi-webserver.pid" ] && kill -- -"$(cat "$RUN/fastcgi-webserver.pid")" 2> /dev/null || true
  [ -f "$RUN/tibco.pid" ] && kill -- -"$(cat "$RUN/tibco.pid")" 2> /dev/null || true
  [ -f "$RUN/pillbox-line.pid" ] && kill -- -"$(cat "$RUN/pillbox-line.pid")" 2> /dev/null || true
  [ -f "$RUN/db.pid" ] && kill "$(cat "$RUN/db.pid")" 2> /dev/null || true
  [ -f "$RUN/datahub.pid" ] && kill "$(cat "$RUN/datahub.pid")" 2> /dev/null || true
  rm -f "$RUN"/*.pid
  sleep 2
}

build_stubs() {
  dotnet build "$ROOT/stubs/TibcoBus/TibcoBus.csproj" -v q -nologo
  dotnet build "$ROOT/stubs/PillBoxLine/PillBoxLine.csproj" -v q -nologo
}

case "${1:-}" in
  start) dotnet build "$ROOT/src/PrilaRo.Mes.WebServer.csproj" -v q -nologo; build_stubs; stop; start ;;
  stop) stop ;;
  test)
    dotnet build "$ROOT/src/PrilaRo.Mes.WebServer.csproj" -v q -nologo
    dotnet build "$ROOT/tests/PrilaRo.Mes.WebServer.Tests.csproj" -v q -nologo
    build_stubs
    stop; start
    trap stop EXIT
    dotnet test "$ROOT/tests/PrilaRo.Mes.WebServer.Tests.csproj" --no-build
    ;;
  *) echo "usage: bash host/run.sh start|stop|test"; exit 2 ;;
esac
